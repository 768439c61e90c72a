/// <summary>
/// Fires when the avatar is off the bird, it has no fuel, the bird reports it should be unequipped,
/// or a swipe occurs outside a Mob mission requiring BIRD.
/// </summary>
public class EvnStopUsingBird : IEvent
{
	public EvnStopUsingBird() : base(EventCode.EVN_STOP_USING_BIRD)
	{
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType != VehicleType.Bird || !avatar.ActiveVehicle.HasFuel || (avatar.ActiveVehicle as VehicleBird).ShouldUnequipBird() || (avatar.avatarInput.Swipe && (GameModeManager.GetMode() != GameMode.Mob || MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle != BeldeToVehicleType.BIRD));
	}
}
