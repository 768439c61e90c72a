/// <summary>
/// Ran into something head on: bounces back and loses the adrenaline; after the bounce the avatar
/// slides on.
/// </summary>
public class ActHitWall : AvatarAction
{
	public ActHitWall(Avatar avatar) : base(ActionCode.HIT_WALL, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.hitWall = false;
		flags.travelledDistanceSinceLastAccident = 0f;
		flags.travelledDistanceSinceLastAccidentPartial = 0f;
		physics.velocity = physics.Forward * -attributes.HitWallBounceSpeed;
		if (Player != null)
		{
			Player.adrenaline.Lose();
		}
	}

	public override void OnUpdate(float dt)
	{
		physics.Move(dt, 0f, attributes.BrakeDeceleration, 0f, attributes.SideAcceleration);
	}
}
