/// <summary>
/// The pages of the friends leaderboard screen. Turning a page drops the pictures still waiting to load.
/// </summary>
public class LeaderboardPageSlider : GUI3DPooledPageSlider<LeaderboardScoreData, LeaderboardPage>
{
	public void ClearQueue()
	{
		LeaderboardGUI.Instance.ClearRequestQueue();
	}
}
