public class EvnBirdHit : IEvent
{
	public EvnBirdHit() : base(EventCode.EVN_BIRD_HIT)
	{
	}

	public override bool Check()
	{
		// Fires only when the flagged vehicle hit came from a bird.
		return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.Bird;
	}
}
