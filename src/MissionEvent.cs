/// <summary>
/// A counted action under its own name ("actionjump", "warpused", "resurrectused"...); amount is
/// added to the progress of the missions that listen to it.
/// </summary>
public class MissionEvent : GameEvent
{
	public int amount;

	public MissionEvent(string name, int amount) : base(name)
	{
		this.amount = amount;
	}
}
