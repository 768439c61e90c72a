/// <summary>
/// A statistics service the game logs its events to (made by StatsServiceFactory).
/// </summary>
public interface iStatsService
{
	void LogEvent(string evnName, string paramType, string param);
}
