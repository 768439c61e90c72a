public class EvnDoubleJump : IEvent
{
	public EvnDoubleJump() : base(EventCode.EVN_DJUMP)
	{
	}

	public override bool Check()
	{
		// A new press in the air, while the vehicle allows jumping.
		return avatar.avatarInput.JumpDown && !physics.IsOnFloor() && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowJumping || !avatar.ActiveVehicle.HasFuel);
	}
}
