/// <summary>
/// Holding jump on the floor: a higher top speed and acceleration. The sprint's time and distance
/// count for the missions.
/// </summary>
public class ActSpriting : AvatarAction
{
	public ActSpriting(Avatar avatar) : base(ActionCode.SPRINTING, avatar)
	{
	}

	public override void OnUpdate(float dt)
	{
		float before = flags.travelledDistance;
		Ride(dt, attributes.MaxSpeedSprinting * flags.maxSpeedMultiplier, attributes.AccelerationSprinting * flags.accelerationMultiplier);
		float distance = flags.travelledDistance - before;
		flags.sprintingTimer += dt;
		flags.sprintingDistance += distance;
		flags.sprintingDistancePartial += distance;
	}
}
