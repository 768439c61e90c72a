/// <summary>
/// Difficulty tiers in unlock order; code compares and stores them as ints 0..3.
/// </summary>
public enum DifficultyType
{
	Easy = 0,
	Normal = 1,
	Hard = 2,
	Nightmare = 3,
	Rest = 4
}
