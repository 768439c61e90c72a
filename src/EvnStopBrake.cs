/*
 * Fires as soon as brake input is no longer held.
 */
using UnityEngine;

public class EvnStopBrake : IEvent
{
	public EvnStopBrake() : base(EventCode.EVN_STOP_BRAKE)
	{
	}

	public override bool Check()
	{
		return !avatar.avatarInput.Brake;
	}
}
