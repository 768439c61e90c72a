/// <summary>
/// The run's score, read by the result screens: metres ridden times the adrenaline level, kept in
/// the avatar's flags; the best score is kept in the saved game data and reported to the leaderboard.
/// </summary>
public class PlayerScore
{
	private PlayerAvatar avatar;

	public PlayerScore(PlayerAvatar avatar)
	{
		this.avatar = avatar;
	}

	public int Score
	{
		get { return avatar.flags.score; }
	}

	public int Highscore
	{
		get
		{
			GameData data = GameDataBase<GameData>.Instance;
			return data != null ? data.GetHighscore() : 0;
		}
	}

	/// <summary>
	/// Adds the metres ridden forward, times the adrenaline level.
	/// </summary>
	public void AddDistance(float distance)
	{
		AvatarFlags flags = avatar.flags;
		flags.scoreDistance += distance * avatar.adrenaline.GetLevel();
		int whole = (int)flags.scoreDistance;
		flags.score += whole;
		if (whole > 0) GameEventDispatcher.Dispatch(avatar, new MissionPointsEvent(whole));
		flags.scoreDistance -= whole;
	}

	/// <summary>
	/// Keeps the score as the best one when it beats it, and reports a best not sent yet to the game's
	/// leaderboard ("score"); HighscoreSent records that the backend took it.
	/// </summary>
	public void SaveScore()
	{
		GameData data = GameDataBase<GameData>.Instance;
		if (data != null && Score > data.GetHighscore())
		{
			data.SetHighscore(Score);
			data.HighscoreSent = false;
		}
		if (data != null && !data.HighscoreSent && data.GetHighscore() > 0 && SolnoLioLeaderboards.Instance != null)
		{
			SolnoLioLeaderboards.Instance.ReportScore("score", data.GetHighscore(), data.Level, (sent, error) => data.HighscoreSent = sent);
		}
	}
}
