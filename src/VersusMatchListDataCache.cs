/*
 * Keeps the single in-memory VersusMatchListData used by the versus code, plus a timestamp that
 * decides when it is stale. Every mutator fetches the list, which is created empty on demand,
 * changes it in place and stores it back. IsCacheValid compares Time.realtimeSinceStartup with the
 * last SetCacheValid call. VersusMatchDataManager writes server results here, and
 * VersusMatchListUpdater polls IsCacheValid to decide when to fetch again.
 */
using System.Collections;


public class VersusMatchListDataCache
{
    /// <summary>
    /// Lifetime after SetCacheValid: with 5, a list marked valid at 100 s counts as fresh until 400
    /// s.
    /// </summary>
    public static int CacheValidTimeInMinutes = 5;

    private const string key = "ENCRYPTION_KEY_PLACEHOLDER";
    private const string MATCHES_LIST_KEY = "VersusMatchListData";

	/// <summary>
	/// Starts, and is reset to, a time far enough in the past that IsCacheValid is false until the
	/// first SetCacheValid.
	/// </summary>
	private static float lastCacheUpdateTime = -999999f;

    private static VersusMatchListData cachedMatchList;

    public static bool IsCacheValid()
    {
        // realtimeSinceStartup keeps counting while Time.timeScale is changed or zero, so the
        // window is in real seconds.
        return UnityEngine.Time.realtimeSinceStartup < lastCacheUpdateTime + CacheValidTimeInMinutes * 60;
    }

    public static void SetCacheValid()
    {
        lastCacheUpdateTime = UnityEngine.Time.realtimeSinceStartup;
    }

	public static void SetCacheInvalid()
	{
		lastCacheUpdateTime = -999999f;
	}

    public static VersusMatchListData GetMatchesList()
    {
        // Returns the live object, so callers see and can change the cached data directly.
        return GetMatchListFromCache();
    }

    public static void RemoveReceivedMatch(VersusMatchData matchData)
    {
        VersusMatchListData matchList = GetMatchListFromCache();
        matchList.ReceivedMatches.RemoveAll(x => x.MatchId == matchData.MatchId);
        SetMatchListInCache(matchList);
    }

    public static void RemoveFinishedMatch(VersusMatchData matchData)
    {
        VersusMatchListData matchList = GetMatchListFromCache();
        matchList.FinishedMatches.RemoveAll(x => x.MatchId == matchData.MatchId);
        SetMatchListInCache(matchList);
    }

    public static void AddSentMatch(VersusMatchData sentMatch)
    {
        VersusMatchListData matchList = GetMatchListFromCache();

        // A duplicate id is logged and the list is left unchanged.
        if (matchList.SentMatches.Exists(x => x.MatchId == sentMatch.MatchId))
        {
            UnityEngine.Debug.LogError("AddSentMatch(): Duplicated match id!!!!");
            return;
        }

        matchList.SentMatches.Add(sentMatch);
        SetMatchListInCache(matchList);
    }

    public static void UpdateReceivedMatchReceiverRetries(string matchId, int retries)
    {
        VersusMatchListData matchList = GetMatchListFromCache();
        VersusMatchData match = matchList.ReceivedMatches.Find(x => x.MatchId == matchId);

        // Unknown ids are logged and ignored.
        if (match == null)
        {
            UnityEngine.Debug.LogError("UpdateReceivedMatchReceiverRetries(): Match id not found: " + matchId);
            return;
        }

        match.ReceiverRetries = retries;
        SetMatchListInCache(matchList);
    }

    public static void UpdateReceivedMatchReceiverEndTime(string matchId, int endTimeMs)
    {
        VersusMatchListData matchList = GetMatchListFromCache();
        VersusMatchData match = matchList.ReceivedMatches.Find(x => x.MatchId == matchId);

        if (match == null)
        {
            UnityEngine.Debug.LogError("UpdateReceivedMatchReceiverRetries(): Match id not found: " + matchId);
            return;
        }

        match.ReceiverEndTimeMs = endTimeMs;
        SetMatchListInCache(matchList);
    }

    public static void UpdateMatches(VersusMatchListData newMatchList)
    {
        VersusMatchListData matchList = GetMatchListFromCache();
        // Merge runs on the cached instance, so local objects and the fields it does not copy
        // survive.
        matchList.Merge(newMatchList);
        SetMatchListInCache(matchList);
    }

    public static void UpdateReceivedMatchDescription(string matchId, string descriptionBase64)
    {
        VersusMatchListData matchList = GetMatchListFromCache();
        VersusMatchData match = matchList.ReceivedMatches.Find(x => x.MatchId == matchId);

        if (match != null)
        {
            // The description arrives as base64 of a JSON object, and only a decoded object is
            // applied.
            object decoded = MiniJSON.jsonDecode(StringUtil.DecodeFrom64(descriptionBase64));

            if (decoded is Hashtable)
            {                    
                match.DeserializeDescriptionFromJson((Hashtable)decoded);
            }
        }

        SetMatchListInCache(matchList);
    }

    private static void SetMatchListInCache(VersusMatchListData matchList)
    {
        cachedMatchList = matchList;
    }

    private static VersusMatchListData GetMatchListFromCache()
    {
        // Created empty on first use and again after ResetCache.
        if (cachedMatchList == null)
        {
            if (cachedMatchList == null)
            {
                cachedMatchList = new VersusMatchListData();
            }
        }
        return cachedMatchList;
    }

    public static void ResetCache()
    {
        cachedMatchList = null;
        // Also deletes the stored copy under MATCHES_LIST_KEY, then invalidates the timer so the
        // next check refetches.
        PlayerPrefsWrapper.DeleteKey(MATCHES_LIST_KEY);
        SetCacheInvalid();
    }
}
