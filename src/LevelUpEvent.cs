/// <summary>
/// The player reached a new level.
/// </summary>
public class LevelUpEvent : GameEvent
{
	public const string EVENT_ID = "LevelUpEvent";

	public int Level;

	public LevelUpEvent(int level) : base(EVENT_ID)
	{
		Level = level;
	}
}
