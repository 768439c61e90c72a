/// <summary>
/// Riding a snowmobile: it is put under the avatar when picked up and rides at its own speeds.
/// </summary>
public class ActSnowmobileSliding : AvatarAction
{
	public ActSnowmobileSliding(Avatar avatar) : base(ActionCode.SNOWMOBILE_SLIDING, avatar)
	{
	}

	public override void OnEnter(ActionCode from)
	{
		// A pick-up, or coming in from outside the snowmobile's states (the button, a resurrect bonus),
		// puts a fresh snowmobile under the avatar.
		if (flags.vehicleHit || (avatar.ActiveVehicleType != VehicleType.Snowmobile && !from.ToString().StartsWith("SNOWMOBILE_")))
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
