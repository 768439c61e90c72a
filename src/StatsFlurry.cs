/// <summary>
/// The Flurry statistics service: each event goes to the Flurry plug-in with its one parameter.
/// </summary>
public class StatsFlurry : iStatsService
{
	public void LogEvent(string evnName, string paramType, string param)
	{
		FlurryPlugin._logEventP1(evnName, paramType, param);
	}
}
