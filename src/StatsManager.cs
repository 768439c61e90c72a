using UnityEngine;

/// <summary>
/// Logs the game's statistics events (StatVar keys) to the statistics service, made on the first event.
/// </summary>
public class StatsManager
{
	private static iStatsService service;

	public static void LogEvent(StatVar stat, string value)
	{
		if (service == null)
		{
			service = StatsServiceFactory.Create(StatsServiceType.FLURRY);
		}
		Debug.Log(string.Format("[Stats] {0}: {1}", stat, value));
		service.LogEvent(stat.ToString(), "value", value);
	}
}
