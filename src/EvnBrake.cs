public class EvnBrake : IEvent
{
	public EvnBrake() : base(EventCode.EVN_BRAKE)
	{
	}

	public override bool Check()
	{
		// Brake held without steering into a slalom, on the floor, while the vehicle allows braking.
		return avatar.avatarInput.Brake && !avatar.avatarInput.BrakeSlalom && physics.IsOnFloor() && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowBraking || !avatar.ActiveVehicle.HasFuel);
	}
}
