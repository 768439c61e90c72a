/*
 * Fires on the floor with jump held, if this press started the last jump or came before the last
 * floor contact.
 */
using UnityEngine;

public class EvnSprint : IEvent
{
	public EvnSprint() : base(EventCode.EVN_SPRINT)
	{
	}

	public override bool Check()
	{
		return physics.IsOnFloor() && avatar.avatarInput.Jump && (flags.lastJumpStartButtonPressedTime == avatar.avatarInput.LastJumpPressedTime || avatar.avatarInput.LastJumpPressedTime < flags.lastOnFloorTime);
	}
}
