using System;

/// <summary>
/// One row of the friends leaderboard screen: the player's rank, score, name, picture and level. Rows sort best
/// (highest score) first.
/// </summary>
public class LeaderboardScoreData : IComparable
{
	public int rank;
	public int score;
	public string name;
	public string pictureUrl;
	public int level;

	public LeaderboardScoreData(int rank, int score, string name, string pictureUrl, int level)
	{
		this.rank = rank;
		this.score = score;
		this.name = name;
		this.pictureUrl = pictureUrl;
		this.level = level;
	}

	public int CompareTo(object obj)
	{
		LeaderboardScoreData other = (LeaderboardScoreData)obj;
		return other.score.CompareTo(score);
	}
}
