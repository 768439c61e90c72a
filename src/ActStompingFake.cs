/// <summary>
/// A stomp that is not allowed: the avatar only strikes the pose and falls as before.
/// </summary>
public class ActStompingFake : AvatarAction
{
	public ActStompingFake(Avatar avatar) : base(ActionCode.FAKE_STOMPING, avatar)
	{
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
