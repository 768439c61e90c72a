/// <summary>
/// State of a challenge on the server. COMPLETED is 2, the default a missing State reads as.
/// </summary>
public enum BeldeToChallengeState
{
	OPEN,
	CLOSED,
	COMPLETED
}
