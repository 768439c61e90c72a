/// <summary>
/// Fires while the active vehicle type matches the constructor's type, reporting code EVN_ALWAYS.
/// </summary>
public class EvnVehicleEquipped : IEvent
{
	private VehicleType vehicleType;

	public EvnVehicleEquipped(VehicleType vehicleType) : base(EventCode.EVN_ALWAYS)
	{
		this.vehicleType = vehicleType;
	}

	public override bool Check()
	{
		return avatar.ActiveVehicleType == vehicleType;
	}
}
