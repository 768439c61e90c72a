/// <summary>
/// The achievements side of a backend.
/// </summary>
public interface BackendAchievementsBase
{
	bool IsServiceAvailable();
	bool IsWaitingResponse();
	void LoadAchievements(SolnoLioLoadAchievementsResult onLoadAchievementRes);
	void UnlockAchievement(string id, SolnoLioCommandResult onCmdResult);
	void ResetAchievements();
	void ShowDashboard();
}
