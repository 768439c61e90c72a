/*
 * Applies the same test as EvnSlalom, but only while the state machine's current action has run
 * for less than BRAKE_TO_SLALOM_TIME_TOLERANCE, 0.25, just after that action begins.
 */
using UnityEngine;

public class EvnSlalomFromBrake : IEvent
{
	private const float BRAKE_TO_SLALOM_TIME_TOLERANCE = 0.25f;

	public EvnSlalomFromBrake() : base(EventCode.EVN_SLALOM_FROM_BRAKE)
	{ }

	public override bool Check()
	{
		return avatar.avatarStateMachine.GetCurrentActionTime() < BRAKE_TO_SLALOM_TIME_TOLERANCE && avatar.avatarInput.Brake && avatar.avatarInput.BrakeSlalom && physics.velocity.magnitude >= attributes.MinSpeed && (avatar.ActiveVehicle == null || avatar.ActiveVehicle.allowBraking || !avatar.ActiveVehicle.HasFuel);
	}
}
