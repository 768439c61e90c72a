using System;
using System.Collections.Generic;
using UnityEngine;
/*
 * Static history of cheats to avoid giving the same one twice.
 * Note this does require an indefinite buildup of cheat memory within a play session, but it is bounded.
 */
public class CheatLocalHistory 
{
	private static List<KeyValuePair<string, DateTime>> recentCheats = new List<KeyValuePair<string, DateTime>>();
	
	public static void AddCheat(string code)
	{
		PruneList();
		recentCheats.Add (new KeyValuePair<string, DateTime>(code, DateTime.Now));
	}
	
	public static bool IsCodeInList(string code)
	{
		// Only AddCheat prunes, so expired entries can still be stored and each entry's age is
		// checked again here. 24 * 60 = 1440 minutes, and an entry exactly that old no longer
		// counts.
		for (int i = 0; i < recentCheats.Count; i++)
		{
			KeyValuePair<string, DateTime> cheat = recentCheats[i];
			if (cheat.Key == code)
			{
				// code is 24 hours old or less
				if ((DateTime.Now - cheat.Value).TotalMinutes < 24 * 60)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	private static void PruneList()
	{
		if (recentCheats.Count == 0)
		{
			return;
		}
		
		List<KeyValuePair<string, DateTime>> newList = new List<KeyValuePair<string, DateTime>>();
		for (int i = 0; i < recentCheats.Count; i++)
		{
			KeyValuePair<string, DateTime> cheat = recentCheats[i];
			// This uses the same 1440-minute window as IsCodeInList, and the two must stay the
			// same.
			if ((DateTime.Now - cheat.Value).TotalMinutes < 24 * 60)
			{
				newList.Add (cheat);
			}
		}
		recentCheats.Clear ();
		recentCheats = newList;
	}
}
