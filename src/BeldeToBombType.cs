/// <summary>
/// Bomb a challenge straps on the player; a timed bomb mission swaps the jetpack for the bomb one.
/// </summary>
public enum BeldeToBombType
{
	NONE,
	TIMED_BOMB_MISSION
}
