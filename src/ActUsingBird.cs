using UnityEngine;

/// <summary>
/// Riding the bird: flies above the track at a set height, steered by the input; the bird is let
/// go when the state ends.
/// </summary>
public class ActUsingBird : AvatarAction
{
	private const float FLIGHT_HEIGHT = 8f;
	private const float CLIMB_SPEED = 6f;

	public ActUsingBird(Avatar avatar) : base(ActionCode.USING_BIRD, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		physics.LeaveFloor();
	}

	public override void OnUpdate(float dt)
	{
		float height = physics.IsOverTrack() ? physics.GetHeightAboveTrack() : FLIGHT_HEIGHT;
		Vector3 up = physics.Up;
		physics.velocity += up * (Mathf.Clamp(FLIGHT_HEIGHT - height, -CLIMB_SPEED, CLIMB_SPEED) - Vector3.Dot(physics.velocity, up));
		Vector3 forward = physics.Forward;
		float forwardSpeed = Vector3.Dot(physics.velocity, forward);
		physics.velocity += forward * (Mathf.MoveTowards(forwardSpeed, GetMaxSpeed(), GetAcceleration() * dt) - forwardSpeed);
		physics.velocity += physics.Right * (input.HorizontalRotation * attributes.SideSpeed - Vector3.Dot(physics.velocity, physics.Right));
		physics.Integrate(dt, false);
	}

	public override void OnExit(ActionCode to)
	{
		if (avatar.ActiveVehicleType == VehicleType.Bird)
		{
			avatar.DropVehicle();
		}
	}
}
