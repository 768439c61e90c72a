/// <summary>
/// One step after a warp or a portal: the matrix picks the ground state of the vehicle ridden.
/// </summary>
public class ActSlidingVehicleSwitch : AvatarAction
{
	public ActSlidingVehicleSwitch(Avatar avatar) : base(ActionCode.SLIDING_VEHICLE_SWITCH, avatar)
	{
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
