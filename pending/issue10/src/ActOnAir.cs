/// <summary>
/// In the air without a jump (off a ledge or a ramp): falls and rides on.
/// </summary>
public class ActOnAir : AvatarAction
{
	public ActOnAir(Avatar avatar) : base(ActionCode.ON_AIR, avatar)
	{
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
