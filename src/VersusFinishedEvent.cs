/// <summary>
/// Event with no payload whose base name is always EVENT_ID.
/// </summary>
public class VersusFinishedEvent : GameEvent
{
	public const string EVENT_ID = "versusfinished";	
	
	public VersusFinishedEvent() : base(EVENT_ID)
	{
	}
}
