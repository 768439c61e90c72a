/*
 * Caches challenges by id, and each entry expires 20 seconds after it was last written.
 * GetChallenge returns null for an unknown or expired id, UpdateChallenge overwrites an existing
 * entry in place or adds a new one, and Invalidate drops every entry.
 */
using System;
using System.Collections.Generic;

public class BeldeToDataCache
{
	private class BeldeToDataCacheEntry
	{
		public DateTime timestamp;

		public BeldeToData mobData;

		public BeldeToDataCacheEntry(BeldeToData mobData)
		{
			timestamp = DateTime.Now;
			this.mobData = mobData;
		}
	}

	private const float EXPIRATION_TIME_SECS = 20f;

	private static Dictionary<int, BeldeToDataCacheEntry> cache = new Dictionary<int, BeldeToDataCacheEntry>();

	public static BeldeToData GetChallenge(int challengeId)
	{
		// Expired entries stay in the dictionary until they are overwritten or Invalidate runs.
		if (cache.ContainsKey(challengeId))
		{
			BeldeToDataCacheEntry beldeToDataCacheEntry = cache[challengeId];
			if ((DateTime.Now - beldeToDataCacheEntry.timestamp).TotalSeconds < EXPIRATION_TIME_SECS)
			{
				return beldeToDataCacheEntry.mobData;
			}
		}
		return null;
	}

	public static void UpdateChallenge(int challengeId, BeldeToData mobData)
	{
		BeldeToDataCacheEntry beldeToDataCacheEntry = null;
		if (cache.ContainsKey(challengeId))
		{
			beldeToDataCacheEntry = cache[challengeId];
			beldeToDataCacheEntry.timestamp = DateTime.Now;
			beldeToDataCacheEntry.mobData = mobData;
		}
		else
		{
			beldeToDataCacheEntry = new BeldeToDataCacheEntry(mobData);
			cache.Add(challengeId, beldeToDataCacheEntry);
		}
	}

	public static void Invalidate()
	{
		cache.Clear();
	}
}
