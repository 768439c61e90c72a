/// <summary>
/// Base of every game event; listeners of GameEventDispatcher are found by its name.
/// </summary>
public class GameEvent
{
	public string name;

	public GameEvent()
	{
	}

	public GameEvent(string name)
	{
		this.name = name;
	}
}
