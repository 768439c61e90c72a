/*
 * Holds one achievement's fields; the Hashtable constructor sets none of them, and fromJSON and
 * ToString return null for any input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameCenterAchievement
{
	public string identifier;
	public bool isHidden;
	public bool completed;
	public System.DateTime lastReportedDate;
	public float percentComplete;

	public GameCenterAchievement( Hashtable ht )
	{
	}

	public static List<GameCenterAchievement> fromJSON( string json)
	{
		return null;
	}
	
	public override string ToString()
	{
		return null;
	}
}
