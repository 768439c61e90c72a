/*
 * Holds an achievement's descriptive fields such as title, descriptions and maximum points; the
 * Hashtable constructor assigns nothing, and fromJSON and ToString return null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameCenterAchievementMetadata
{
	public string identifier;
	public string description;
	public string unachievedDescription;
	public bool isHidden;
	public int maximumPoints;
	public string title;
	
	public GameCenterAchievementMetadata( Hashtable ht )
	{
	}
	
	public static List<GameCenterAchievementMetadata> fromJSON( string json)
	{
        return null;
	}

	public override string ToString()
	{
		return null;
	}
}
