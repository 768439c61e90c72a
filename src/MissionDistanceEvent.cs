/// <summary>
/// A distance mission step ("reacheddistance", "sprintingdistance", "grinddistance"...), in whole
/// metres: total is the run's distance so far, partial the distance since the last event of this name.
/// </summary>
public class MissionDistanceEvent : GameEvent
{
	public int total;
	public int partial;

	public MissionDistanceEvent(string name, int total, int partial) : base(name)
	{
		this.total = total;
		this.partial = partial;
	}
}
