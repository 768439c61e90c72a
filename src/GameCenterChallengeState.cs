/// <summary>
/// The state of a Game Center challenge, as the platform reports it.
/// </summary>
public enum GameCenterChallengeState
{
	Invalid = 0,
	Pending = 1,
	Completed = 2,
	Declined = 3
}
