/// <summary>
/// Fires on a swipe while the jetpack is active, unless the game is in Mob mode with the current
/// mob requiring JETPACK.
/// </summary>
public class EvnUnequipJetpack : IEvent
{
	public EvnUnequipJetpack() : base(EventCode.EVN_UNEQUIP_JETPACK)
	{
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType == VehicleType.Jetpack && (avatar.avatarInput.Swipe && (GameModeManager.GetMode() != GameMode.Mob || MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle != BeldeToVehicleType.JETPACK));
	}
}
