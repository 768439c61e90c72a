using UnityEngine;

/// <summary>
/// Flying on the jetpack while jump is held: climbs to its lift speed without gravity; a locked
/// jetpack holds its height.
/// </summary>
public class ActUsingJetpack : AvatarAction
{
	private const float LIFT_SPEED = 8f;
	private const float LIFT_ACCELERATION = 30f;

	public ActUsingJetpack(Avatar avatar) : base(ActionCode.USING_JETPACK, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		physics.LeaveFloor();
	}

	public override void OnUpdate(float dt)
	{
		bool locked = avatar.ActiveVehicle != null && avatar.ActiveVehicle.IsLockedPositionY;
		Vector3 v = physics.velocity;
		v.y = locked ? 0f : Mathf.MoveTowards(v.y, LIFT_SPEED, LIFT_ACCELERATION * dt);
		physics.velocity = v;
		Vector3 forward = physics.Forward;
		float forwardSpeed = Mathf.MoveTowards(Vector3.Dot(v, forward), GetMaxSpeed(), GetAcceleration() * dt);
		physics.velocity += forward * (forwardSpeed - Vector3.Dot(v, forward));
		physics.velocity += physics.Right * (input.HorizontalRotation * attributes.SideSpeed - Vector3.Dot(physics.velocity, physics.Right));
		physics.Integrate(dt, false);
	}
}
