/*
 * Pairs a leaderboard id with its title; the constructor ignores both arguments, and fromJSON and
 * ToString return null.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameCenterLeaderboard
{
	public string leaderboardId;	
	public string title;

	public GameCenterLeaderboard( string leaderboardId, string title )
	{
	}

	public static List<GameCenterLeaderboard> fromJSON( string json)
	{
        return null;
	}

	public override string ToString()
	{
		return null;
	}
}
