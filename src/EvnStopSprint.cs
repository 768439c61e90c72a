/*
 * Fires as soon as jump input is no longer held.
 */
using UnityEngine;

public class EvnStopSprint : IEvent
{
	public EvnStopSprint() : base(EventCode.EVN_STOP_SPRINT)
	{
	}

	public override bool Check()
	{
		return !avatar.avatarInput.Jump;
	}
}
