/// <summary>
/// The snowball in the air.
/// </summary>
public class ActSnowballOnAir : AvatarAction
{
	public ActSnowballOnAir(Avatar avatar) : base(ActionCode.SNOWBALL_ON_AIR, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		// Picked up in the air: a fresh snowball is put under the avatar.
		if (flags.vehicleHit)
		{
			flags.vehicleHit = false;
			if (Player != null)
			{
				Player.BuildVehicle(VehicleType.Snowball);
			}
		}
	}

	public override void OnUpdate(float dt)
	{
		Ride(dt, GetMaxSpeed(), GetAcceleration());
	}
}
