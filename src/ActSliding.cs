/// <summary>
/// Riding down the track: speeds up to the top speed, steered by the input.
/// </summary>
public class ActSliding : AvatarAction
{
	public ActSliding(Avatar avatar) : base(ActionCode.SLIDING, avatar)
	{
	}

	/// <summary>
	/// The snowmobile and the snowball are only ridden in their own states, and an empty vehicle
	/// is let go.
	/// </summary>
	public override void OnEnter(ActionCode from)
	{
		VehicleType type = avatar.ActiveVehicleType;
		if (type == VehicleType.Snowmobile || type == VehicleType.Snowball || (avatar.ActiveVehicle != null && !avatar.ActiveVehicle.HasFuel))
		{
			avatar.DropVehicle();
		}
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
