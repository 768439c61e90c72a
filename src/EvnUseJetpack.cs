/*
 * Fires when an equipped jetpack has fuel and either its vertical position is locked or held jump
 * qualifies.
 */
using UnityEngine;

public class EvnUseJetpack : IEvent
{
	/// <summary>
	/// Serves as the minimum hold after the last jump press and the minimum double jump state time;
	/// the air state needs neither.
	/// </summary>
	private const float HOLDING_JUMP_ACTIVATES_JETPACK_TIME = 0.4f;

	public EvnUseJetpack() : base(EventCode.EVN_USE_JETPACK)
	{
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType == VehicleType.Jetpack && avatar.ActiveVehicle.HasFuel && (avatar.ActiveVehicle.IsLockedPositionY || (avatar.avatarInput.Jump && (Time.time > avatar.avatarInput.LastJumpPressedTime + HOLDING_JUMP_ACTIVATES_JETPACK_TIME || sm.GetCurrentState() == ActionCode.ON_AIR || (sm.GetCurrentState() == ActionCode.DOUBLE_JUMPING && sm.GetCurrentActionTime() > HOLDING_JUMP_ACTIVATES_JETPACK_TIME))));
	}
}
