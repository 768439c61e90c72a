/// <summary>
/// A jump: leaves the floor at the jump speed and rides on through the air. The press that
/// started it is kept, so that still holding it on landing turns into a sprint.
/// </summary>
public class ActJumping : AvatarAction
{
	public ActJumping(Avatar avatar) : this(ActionCode.JUMPING, avatar)
	{
	}

	protected ActJumping(ActionCode code, Avatar avatar) : base(code, avatar)
	{
	}

	protected virtual float GetJumpSpeed()
	{
		return attributes.JumpSpeed;
	}

	public override void OnEnter(ActionCode from)
	{
		flags.lastJumpStartButtonPressedTime = input.LastJumpPressedTime;
		physics.Jump(GetJumpSpeed());
		MissionEventFactory.DispatchMissionEvent(code == ActionCode.DOUBLE_JUMPING || code == ActionCode.SNOWMOBILE_DOUBLE_JUMPING ? "actiondoublejump" : "actionjump", 1);
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
