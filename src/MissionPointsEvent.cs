/// <summary>
/// Points scored since the last event of this name ("scorepoints").
/// </summary>
public class MissionPointsEvent : GameEvent
{
	public const string EVENT_ID = "scorepoints";

	public int points;

	public MissionPointsEvent(int points) : base(EVENT_ID)
	{
		this.points = points;
	}
}
