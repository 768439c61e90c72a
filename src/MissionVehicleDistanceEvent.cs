/// <summary>
/// Distance travelled on a vehicle ("vehicledistance"), like MissionDistanceEvent, with the vehicle.
/// </summary>
public class MissionVehicleDistanceEvent : GameEvent
{
	public const string EVENT_ID = "vehicledistance";

	public VehicleType vehicleType;
	public int total;
	public int partial;

	public MissionVehicleDistanceEvent(VehicleType vehicleType, int total, int partial) : base(EVENT_ID)
	{
		this.vehicleType = vehicleType;
		this.total = total;
		this.partial = partial;
	}
}
