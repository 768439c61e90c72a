/// <summary>
/// Skullies picked up ("skulliescollected", "skulliescollectedcombo"), and where: on the floor or
/// in the air.
/// </summary>
public class MissionSkulliesEvent : MissionEvent
{
	public PickupLocationType skulliesLocation;

	public MissionSkulliesEvent(string name, int amount, PickupLocationType skulliesLocation) : base(name, amount)
	{
		this.skulliesLocation = skulliesLocation;
	}
}
