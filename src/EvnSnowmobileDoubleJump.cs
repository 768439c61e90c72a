/*
 * Fires on the jump down input, unless a vehicle that still has fuel disallows jumping.
 */
using UnityEngine;

public class EvnSnowmobileDoubleJump : IEvent
{
	public EvnSnowmobileDoubleJump() : base(EventCode.EVN_SNOWMOBILE_DJUMP)
	{
	}

	public override bool Check()
	{
		return avatar.avatarInput.JumpDown && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowJumping || !avatar.ActiveVehicle.HasFuel);
	}
}
