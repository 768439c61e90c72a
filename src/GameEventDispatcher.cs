using System.Collections.Generic;

/// <summary>
/// Hands each event to the listeners registered under its name, in the order they were added.
/// </summary>
public static class GameEventDispatcher
{
	private static Dictionary<string, List<OnGameEvent>> listeners = new Dictionary<string, List<OnGameEvent>>();

	/// <summary>
	/// persistent marks a listener that lives across scenes (TapjoyActionsManager); every listener
	/// stays until it is removed.
	/// </summary>
	public static void AddListener(string evtName, OnGameEvent callback, bool persistent = false)
	{
		List<OnGameEvent> list;
		if (!listeners.TryGetValue(evtName, out list))
		{
			list = new List<OnGameEvent>();
			listeners[evtName] = list;
		}
		list.Add(callback);
	}

	public static void RemoveListener(string evtName, OnGameEvent callback)
	{
		List<OnGameEvent> list;
		if (listeners.TryGetValue(evtName, out list))
		{
			list.Remove(callback);
		}
	}

	/// <summary>
	/// Listeners may add or remove listeners while the event is handed on (a mission that
	/// completes removes its own); the event reaches those registered when it was dispatched.
	/// </summary>
	public static void Dispatch(object sender, GameEvent e)
	{
		List<OnGameEvent> list;
		if (e == null || e.name == null || !listeners.TryGetValue(e.name, out list))
		{
			return;
		}
		foreach (OnGameEvent callback in list.ToArray())
		{
			callback(sender, e);
		}
	}
}
