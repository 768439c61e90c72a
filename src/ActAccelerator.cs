/// <summary>
/// An accelerator pad: rides at the pad's speed for its duration; the time counts for the camera.
/// </summary>
public class ActAccelerator : AvatarAction
{
	public ActAccelerator(Avatar avatar) : base(ActionCode.ACCELERATOR, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		flags.acceleratorHit = false;
		flags.acceleratorTime = 0f;
	}

	public override void OnUpdate(float dt)
	{
		flags.acceleratorTime += dt;
		Ride(dt, flags.acceleratorSpeed, attributes.AccelerationNitro);
	}

	public override void OnExit(ActionCode to)
	{
		flags.acceleratorTime = 0f;
	}
}
