/// <summary>
/// Event with the fixed name EVENT_ID. It records the newly equipped vehicle type and the previous
/// one, in the order the constructor receives them.
/// </summary>
public class VehicleEquippedEvent : GameEvent
{
	public const string EVENT_ID = "VehicleEquippedEvent";
	
	public VehicleType vehicleType;
	
	public VehicleType vehicleTypePrevious;
	
	public VehicleEquippedEvent(VehicleType vehicleType, VehicleType vehicleTypePrevious) : base(EVENT_ID)
	{
		this.vehicleType = vehicleType;
		this.vehicleTypePrevious = vehicleTypePrevious;
	}
}
