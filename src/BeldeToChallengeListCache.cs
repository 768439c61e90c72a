/*
 * Keeps one shared challenge list that GetChallengeList returns only within 20 seconds of the last
 * UpdateChallengeList, and null otherwise. Invalidate empties the list and sets the timestamp to
 * MinValue, so the next read returns null.
 */
using System;
using System.Collections.Generic;

public class BeldeToChallengeListCache
{
	private const float EXPIRATION_TIME_SECS = 20f;

	private static List<BeldeToData> cache = new List<BeldeToData>();

	private static DateTime timestamp;

	public static List<BeldeToData> GetChallengeList()
	{
		if ((DateTime.Now - timestamp).TotalSeconds < 20.0)
		{
			return cache;
		}
		return null;
	}

	public static void UpdateChallengeList(List<BeldeToData> mobDataList)
	{
		timestamp = DateTime.Now;
		cache = mobDataList;
	}

	public static void Invalidate()
	{
		cache = new List<BeldeToData>();
		timestamp = DateTime.MinValue;
	}
}
