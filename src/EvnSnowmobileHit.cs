/// <summary>
/// Fires when a vehicle hit is flagged and the hit vehicle was a snowmobile.
/// </summary>
public class EvnSnowmobileHit : IEvent
{
	public EvnSnowmobileHit() : base(EventCode.EVN_SNOWMOBILE_HIT)
	{
	}

	public override bool Check()
	{
		return flags.vehicleHit && flags.vehicleHitVehicleType == VehicleType.Snowmobile;
	}
}
