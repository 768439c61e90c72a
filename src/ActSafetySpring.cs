using UnityEngine;

/// <summary>
/// Thrown back out of a fall by a spring (a safety spring from stock, or the snowball's bounce):
/// shot up past the track's middle, the avatar rides on once it lands, and is thrown up again each
/// time it falls past the death depth, so that it gets over water, which has no floor to land on.
/// </summary>
public class ActSafetySpring : AvatarAction
{
	private const float SPRING_SPEED = 25f;
	private const float BELOW_TRACK = 2f;

	public ActSafetySpring(Avatar avatar) : base(ActionCode.SAFETY_SPRING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		if (from == ActionCode.DEAD_BY_FALL)
		{
			avatar.inventory.ConsumeSafetySpring();
			MissionEventFactory.DispatchMissionEvent("safetyspringused", 1);
		}
		flags.dead = false;
		flags.deathType = AvatarDeathType.None;

		TrackChunkHitInfo hit = physics.lastChunkBelowHitInfo;
		if (hit.chunk != null)
		{
			if (!physics.IsOverTrack() || physics.GetHeightAboveTrack() < 0f)
			{
				avatar.trans.position = hit.waypoint.position - hit.waypoint.normal * BELOW_TRACK;
			}
			physics.velocity = hit.waypoint.normal * SPRING_SPEED + hit.hitForward * attributes.MinSpeed;
		}
		else
		{
			physics.velocity = Vector3.up * SPRING_SPEED;
		}
		physics.LeaveFloor();
	}

	public override void OnUpdate(float dt)
	{
		physics.Integrate(dt, true);
		if (physics.IsOnFloor())
		{
			sm.SwitchTo(ActionCode.SLIDING_VEHICLE_SWITCH);
		}
		else if (physics.IsFallingIntoAbyss())
		{
			// Come down where the track has no floor (water): the spring throws it up again, further on.
			sm.SwitchTo(ActionCode.SAFETY_SPRING);
		}
	}
}
