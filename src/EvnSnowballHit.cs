/// <summary>
/// Fires when a vehicle hit is flagged and the hit vehicle was a snowball.
/// </summary>
public class EvnSnowballHit : IEvent
{
	public EvnSnowballHit() : base(EventCode.EVN_SNOWBALL_HIT)
	{
	}

	public override bool Check()
	{
		return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.Snowball;
	}
}
