/// <summary>
/// The snowmobile in the air.
/// </summary>
public class ActSnowmobileOnAir : AvatarAction
{
	public ActSnowmobileOnAir(Avatar avatar) : base(ActionCode.SNOWMOBILE_ON_AIR, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		// Picked up in the air: a fresh snowmobile is put under the avatar.
		if (flags.vehicleHit)
		{
			flags.vehicleHit = false;
			if (Player != null)
			{
				Player.BuildVehicle(VehicleType.Snowmobile);
			}
		}
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
