/// <summary>
/// Event with no payload whose name comes from the caller, such as STARTED_WEATHER or
/// SURVIVED_WEATHER.
/// </summary>
public class WeatherEvent : GameEvent
{
	public const string STARTED_WEATHER = "startedWeather";
	
	public const string SURVIVED_WEATHER = "survivedWeather";
	
	public WeatherEvent(string name) : base(name)
	{
	}
}
