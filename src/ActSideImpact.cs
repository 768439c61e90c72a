/// <summary>
/// Hit the side wall: thrown back toward the middle, and safe from another side hit for a while.
/// </summary>
public class ActSideImpact : AvatarAction
{
	public ActSideImpact(Avatar avatar) : this(ActionCode.SIDE_IMPACT, avatar)
	{
	}

	protected ActSideImpact(ActionCode code, Avatar avatar) : base(code, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		physics.velocity -= physics.Right * flags.sideImpactSpeed;
		flags.sideImpactSpeed = 0f;
		flags.sideImpactInvulnerabilityTime = attributes.SideImpactInvulnerabilityTime;
	}

	public override void OnUpdate(float dt)
	{
		physics.Move(dt, GetMaxSpeed(), GetAcceleration(), 0f, attributes.SideAcceleration);
	}
}
