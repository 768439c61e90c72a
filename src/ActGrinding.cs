using UnityEngine;

/// <summary>
/// Riding a rail: follows the rail's spline from where it was touched at the speed it had, with no
/// gravity, until it runs off the end.
/// </summary>
public class ActGrinding : AvatarAction
{
	private const float RAIL_HEIGHT = 0.5f;

	private Rail rail;
	private float distance;
	private float speed;

	public ActGrinding(Avatar avatar) : base(ActionCode.GRINDING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.railHit = false;
		flags.railEnded = false;
		rail = flags.rail;
		distance = rail != null ? rail.GetDistanceFromContactPoint() : 0f;
		speed = Mathf.Max(physics.GetSpeed(), attributes.MinSpeed);
		physics.LeaveFloor();
	}

	public override void OnUpdate(float dt)
	{
		if (rail == null || rail.spline.lengthTotal <= 0f)
		{
			flags.railEnded = true;
			return;
		}
		speed = Mathf.MoveTowards(speed, GetMaxSpeed(), GetAcceleration() * dt);
		float step = speed * dt;
		distance += step;
		flags.grindDistance += step;
		flags.grindDistancePartial += step;
		if (distance >= rail.spline.lengthTotal)
		{
			flags.railEnded = true;
			distance = rail.spline.lengthTotal;
		}
		Vector3 from = avatar.trans.position;
		Vector3 to = rail.spline.GetPointAtDistance(distance) + Vector3.up * RAIL_HEIGHT;
		avatar.trans.position = to;
		physics.velocity = dt > 0f ? (to - from) / dt : Vector3.zero;
		physics.UpdateLastChunkBelowInfo();
	}

	public override void OnExit(ActionCode to)
	{
		flags.rail = null;
		rail = null;
	}
}
