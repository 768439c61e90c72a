using UnityEngine;

/// <summary>
/// Braking while steering hard: carves to that side at the slalom's side speed, slowing down to
/// the minimum speed. The side is kept as the braking direction.
/// </summary>
public class ActSlaloming : AvatarAction
{
	public ActSlaloming(Avatar avatar) : base(ActionCode.SLALOMING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.brakingDirection = Mathf.Sign(input.HorizontalRotation);
		MissionEventFactory.DispatchMissionEvent("actionslalom", 1);
	}

	public override void OnUpdate(float dt)
	{
		if (input.HorizontalRotation != 0f)
		{
			flags.brakingDirection = Mathf.Sign(input.HorizontalRotation);
		}
		physics.Move(dt, attributes.MinSpeed, attributes.BrakeDeceleration, flags.brakingDirection * attributes.SlalomSideSpeed, attributes.SideAcceleration);
	}

	public override void OnExit(ActionCode to)
	{
		flags.brakingDirection = 0f;
	}
}
