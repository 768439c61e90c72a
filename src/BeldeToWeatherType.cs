/// <summary>
/// Weather a challenge is played in.
/// </summary>
public enum BeldeToWeatherType
{
	NONE,
	NORMAL,
	SNOW
}
