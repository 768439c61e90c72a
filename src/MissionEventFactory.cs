/// <summary>
/// Sends the counted mission events through GameEventDispatcher.
/// </summary>
public static class MissionEventFactory
{
	public static void DispatchMissionEvent(string name, int amount)
	{
		GameEventDispatcher.Dispatch(null, new MissionEvent(name, amount));
	}
}
