/// <summary>
/// Two events with no payload whose constructors set name to their own NAME constant, so listeners
/// tell them apart by name alone.
/// </summary>
public class PlayerDeadEvent : GameEvent
{
	public const string NAME = "PlayerDead";
	
	public PlayerDeadEvent()
	{
		name = NAME;
	}
}

public class PlayerRespawnEvent : GameEvent
{
	public const string NAME = "PlayerRespawn";
	
	public PlayerRespawnEvent()
	{
		name = NAME;
	}
}
