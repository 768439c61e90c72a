/// <summary>
/// Rolling inside a snowball: it is built around the avatar when picked up (or bought with the
/// snowball button) and rolls down the track at its own speeds.
/// </summary>
public class ActSnowballSliding : AvatarAction
{
	public ActSnowballSliding(Avatar avatar) : base(ActionCode.SNOWBALL_SLIDING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		// A pick-up, or coming in from outside the snowball's states (the button, a resurrect bonus),
		// puts a fresh snowball under the avatar.
		if (flags.vehicleHit || (avatar.ActiveVehicleType != VehicleType.Snowball && !from.ToString().StartsWith("SNOWBALL_")))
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
