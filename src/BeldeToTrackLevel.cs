/// <summary>
/// Difficulty of a challenge's track; DifficultyParameters plays any level past NIGHTMARE as
/// Nightmare.
/// </summary>
public enum BeldeToTrackLevel
{
	EASY,
	NORMAL,
	HARD,
	NIGHTMARE,
	SNOW
}
