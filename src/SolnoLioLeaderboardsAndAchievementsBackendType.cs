/// <summary>
/// The backend the leaderboards and achievements talk to: none (OFFLINE), the game's own server (GARVARO) or the
/// platform's social service (GAMECENTER).
/// </summary>
public enum SolnoLioLeaderboardsAndAchievementsBackendType
{
	OFFLINE,
	GARVARO,
	GAMECENTER
}
