public class EvnJetpackHit : IEvent
{
	public EvnJetpackHit() : base(EventCode.EVN_JETPACK_HIT)
	{
	}

	public override bool Check()
	{
		// Fires only when the flagged vehicle hit came from a jetpack.
		return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.Jetpack;
	}
}
