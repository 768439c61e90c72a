/// <summary>
/// Riding down the track: speeds up to the top speed, steered by the input.
/// </summary>
public class ActSliding : AvatarAction
{
	public ActSliding(Avatar avatar) : base(ActionCode.SLIDING, avatar)
	{
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
