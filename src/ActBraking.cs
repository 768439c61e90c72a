/// <summary>
/// Braking: slows down to the minimum speed.
/// </summary>
public class ActBraking : AvatarAction
{
	public ActBraking(Avatar avatar) : this(ActionCode.BRAKING, avatar)
	{
	}

	protected ActBraking(ActionCode code, Avatar avatar) : base(code, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.brakingDirection = 0f;
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, attributes.MinSpeed, attributes.BrakeDeceleration);
	}
}
