/*
 * Holds one leaderboard entry's value, rank, date and player details; it has only the default
 * constructor, and fromJSON and ToString return null.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameCenterScore
{
	public string category;
	public string formattedValue;
	public int value;
	public System.DateTime date;
	
	public string playerId;
	public int rank;
	public bool isFriend;
	public string alias;
	public int maxRange;
	
	public static List<GameCenterScore> fromJSON( string json)
	{
        return null;
	}
	
	public override string ToString()
	{
        return null;
	}
}
