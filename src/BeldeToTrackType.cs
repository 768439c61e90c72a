/// <summary>
/// Track a challenge is played on.
/// </summary>
public enum BeldeToTrackType
{
	FLATLAND
}
