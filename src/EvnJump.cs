using UnityEngine;

public class EvnJump : IEvent
{
	public EvnJump() : base(EventCode.EVN_JUMP)
	{
	}

	public override bool Check()
	{
		// A new press on the floor, or just after leaving it, while the vehicle allows jumping.
		return avatar.avatarInput.JumpDown && (physics.IsOnFloor() || Time.time - flags.lastOnFloorTime <= attributes.CoyoteTime) && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowJumping || !avatar.ActiveVehicle.HasFuel);
	}
}
