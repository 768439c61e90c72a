/// <summary>
/// Fires when the avatar leaves the snowmobile, it loses all damage resistance or fuel, or a swipe
/// occurs, unless in Mob mode with the current mob requiring SNOWMOBILE.
/// </summary>
public class EvnSnowmobileDestroyed : IEvent
{
	public EvnSnowmobileDestroyed() : base(EventCode.EVN_SNOWMOBILE_DESTROYED)
	{
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType != VehicleType.Snowmobile || avatar.ActiveVehicle.damageResistance <= 0 || avatar.ActiveVehicle.fuel <= 0f || (avatar.avatarInput.Swipe && (GameModeManager.GetMode() != GameMode.Mob || MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle != BeldeToVehicleType.SNOWMOBILE));
	}
}
