/// <summary>
/// In the air without a jump (off a ledge or a ramp): falls and rides on.
/// </summary>
public class ActOnAir : AvatarAction
{
	public ActOnAir(Avatar avatar) : base(ActionCode.ON_AIR, avatar)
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
