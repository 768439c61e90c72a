/// <summary>
/// What kind of run the next level plays. Normal is 0, the value of a mode never set.
/// </summary>
public enum GameMode
{
	Normal = 0,
	Mob,
	VersusSinglePlayer,
	VersusMultiplayerSendMatch,
	VersusMultiplayerReplyMatch,
	Survival
}
