/*
 * Holds challenge status values decoded from server JSON, plus a short-lived per-challenge cache
 * of them. BeldeToStatusCache maps a challenge id to the last status stored and the local time it
 * was stored. A lookup returns the status only while it is younger than EXPIRATION_TIME_SECS and
 * null otherwise. UpdateStatus refreshes both the value and the time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeldeToStatusCache
{
    private class BeldeToStatusCacheEntry
    {
        public DateTime timestamp;
        public BeldeToStatus mobStatus;

        public BeldeToStatusCacheEntry(BeldeToStatus mobStatus)
        {
            timestamp = DateTime.Now;
            this.mobStatus = mobStatus;
        }
    }

    /// <summary>
    /// The age test uses a strict less-than: a status stored 4.9 seconds ago is returned, one
    /// stored 5.0 seconds ago is not.
    /// </summary>
    private const float EXPIRATION_TIME_SECS = 5;
    private static Dictionary<int, BeldeToStatusCacheEntry> cache = new Dictionary<int, BeldeToStatusCacheEntry>();

    public static BeldeToStatus GetChallengeStatus(int challengeId)
    {
        if (cache.ContainsKey(challengeId))
        {
            var entry = cache[challengeId];
            // Expired entries are not removed here. They stay in the map until UpdateStatus
            // overwrites them or Invalidate clears every entry.
            if ((DateTime.Now - entry.timestamp).TotalSeconds < EXPIRATION_TIME_SECS)
            {
                return entry.mobStatus;
            }
        }

        return null;
    }

    public static void UpdateStatus(int challengeId, BeldeToStatus mobStatus)
    {
        BeldeToStatusCacheEntry entry = null;
        if (cache.ContainsKey(challengeId))
        {
            entry = cache[challengeId];
            // Reuses the existing entry, so the age restarts from this call.
            entry.timestamp = DateTime.Now;
            entry.mobStatus = mobStatus;
        }
        else
        {
            entry = new BeldeToStatusCacheEntry(mobStatus);
            cache.Add(challengeId, entry);
        }
    }

    public static void Invalidate()
    {
        cache.Clear();
    }
}

[Serializable]
public class BeldeToStatus
{
    public int ChallengeId;                     //DB: ChallengeId: DEFAULT(0)
    public int QualifObjective;                 //DB: QualifObjective: DEFAULT(0)
    public int QualifCurrent;                   //DB: QualifCurrent: DEFAULT(0)
    public int StartDate;                       //DB: StartDate: DEFAULT(0)
    public int ChallengeDurationInDays;         //DB: ChallengeDurationInDays: DEFAULT(0)
    public BeldeToChallengeState State;         //DB: State: DEFAULT(COMPLETED)


    public BeldeToStatus()
    {		
    }

    public BeldeToStatus(Hashtable ht)
    {
        ChallengeId = MiniJSONUtils.GetInt32(ht, "ChallengeId");
        QualifObjective = MiniJSONUtils.GetInt32(ht, "QualifObjective");
        QualifCurrent = MiniJSONUtils.GetInt32(ht, "QualifCurrent");
        StartDate = MiniJSONUtils.GetInt32(ht, "StartDate");
        ChallengeDurationInDays = MiniJSONUtils.GetInt32(ht, "ChallengeDurationInDays");
        // State is the only field read with an explicit fallback, COMPLETED; the others rely on
        // the helper's default.
        State = (BeldeToChallengeState)MiniJSONUtils.GetInt32(ht, "State", (int)BeldeToChallengeState.COMPLETED);
    }
}
