/// <summary>
/// Touching water in the air: skips off it like a stone, a little lower each time.
/// </summary>
public class ActWaterSkipping : AvatarAction
{
	private const float SKIP_SPEED_FACTOR = 0.6f;

	public ActWaterSkipping(Avatar avatar) : base(ActionCode.WATER_SKIPPING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		physics.Jump(attributes.JumpSpeed * SKIP_SPEED_FACTOR);
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
