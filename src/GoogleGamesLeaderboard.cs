/*
 * Represents one leaderboard entry and supplies score-based ordering. CompareTo and
 * LeaderboardAscSort order by ascending score, and LeaderboardDescSort orders by descending score.
 * None of them look at rank, date or player.
 */
using System;
using System.Collections.Generic;

public class GameLeaderboard : IComparable<GameLeaderboard>
{
	public int rank;
	public string playerId;
	public string playerAlias;
	public int score;
	public int playerLevel;
	public DateTime date;
	public bool isFriend;
	public string category;

	public GameLeaderboard(int rank, string playerId, string playerAlias, int score, int playerLevel,
		string catId, DateTime date, bool isFriend)
	{
		this.rank = rank;
		this.playerAlias = playerAlias;
		this.playerId = playerId;
		this.isFriend = isFriend;
		this.score = score;
		this.playerLevel = playerLevel;
		this.category = catId;
		this.date = date;
	}

	public GameLeaderboard(int rank, string playerId, string playerAlias, int score, int playerLevel,
		string catId, DateTime date)
	{
		this.rank = rank;
		this.playerAlias = playerAlias;
		this.playerId = playerId;
		this.isFriend = false;
		this.score = score;
		this.playerLevel = playerLevel;
		this.category = catId;
		this.date = date;
	}
	
	/// <summary>
	/// This overload leaves category null and builds the date from an integer through
	/// DateUtil.ConvertToDateTime.
	/// </summary>
	public GameLeaderboard(int rank, string playerId, string playerAlias, int score, int playerLevel,
		int date)
	{
		this.rank = rank;
		this.playerAlias = playerAlias;
		this.playerId = playerId;
		this.isFriend = false;
		this.score = score;
		this.playerLevel = playerLevel;
		this.date = DateUtil.ConvertToDateTime(date);
	}
	
	/// <summary>
	/// Equal scores compare as 0, and List.Sort is unstable, so sorting may reorder tied entries.
	/// </summary>
	public int CompareTo(GameLeaderboard other)
	{
		if (score > other.score)
		{
			return 1;
		}
		
		if (score < other.score)
		{
			return -1;
		}
		
		return 0;
	}
}

/// <summary>
/// Pass this to List&lt;GameLeaderboard&gt;.Sort to put the highest score first; for example,
/// scores 5, 9, 7 become 9, 7, 5.
/// </summary>
public class LeaderboardDescSort: IComparer<GameLeaderboard>
{
	public int Compare(GameLeaderboard l1, GameLeaderboard l2)
	{
		if (l1.score > l2.score)
		{
			return -1;
		}
		
		if (l1.score < l2.score)
		{
			return 1;
		}
		
		return 0;
	}
}

public class LeaderboardAscSort: IComparer<GameLeaderboard>
{
	public int Compare(GameLeaderboard l1, GameLeaderboard l2)
	{
		if (l1.score < l2.score)
		{
			return -1;
		}
		
		if (l1.score > l2.score)
		{
			return 1;
		}
		
		return 0;
	}
}
