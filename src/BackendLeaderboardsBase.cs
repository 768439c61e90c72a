using System.Collections.Generic;

/// <summary>
/// The leaderboards side of a backend. Scores read arrive in GetScoreData once the command's result is called.
/// </summary>
public interface BackendLeaderboardsBase
{
	bool IsWaitingResponse();
	void ReportScore(string lbId, int score, int playerLevel, SolnoLioCommandResult onCmdResult);
	void GetScores(string lbId, int startPos, int count, LeaderboardTime timeScope, SolnoLioCommandResult onCmdResult);
	void GetScoresFriends(string lbId, LeaderboardTime timeScope, string[] friendList, SolnoLioCommandResult onCmdResult);
	List<GameLeaderboard> GetScoreData();
	void ShowDashboard();
}
