/*
 * Holds a player id, alias and friend flag; the constructor sets nothing, and fromJSON and
 * ToString return null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameCenterPlayer
{
	public string playerId;
	public string alias;
	public bool isFriend;

	public GameCenterPlayer( Hashtable ht )
	{
	}
	
	public static List<GameCenterPlayer> fromJSON( string json)
	{
        return null;
	}
	
	public override string ToString()
	{
		return null;
	}
}
