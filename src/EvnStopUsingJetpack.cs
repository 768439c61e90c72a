/// <summary>
/// Fires when the avatar leaves the jetpack, fuel runs out, or jump is released while vertical
/// position is unlocked.
/// </summary>
public class EvnStopUsingJetpack : IEvent
{
	public EvnStopUsingJetpack() : base(EventCode.EVN_STOP_USING_JETPACK)
	{
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType != VehicleType.Jetpack || !avatar.ActiveVehicle.HasFuel || (!avatar.avatarInput.Jump && !avatar.ActiveVehicle.IsLockedPositionY);
	}
}
