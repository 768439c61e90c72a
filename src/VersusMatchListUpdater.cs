/*
 * Polls from Update to keep the cached versus list fresh. It fetches the list when the cache is
 * stale and otherwise fetches missing descriptions, using static state shared by every instance.
 * Both requests go through VersusMatchDataManager, and each answer sets the next try RETRY_DELAY
 * seconds later.
 */
using UnityEngine;

public class VersusMatchListUpdater : MonoBehaviour
{
    private const int START_DELAY = 5;
    private const int RETRY_DELAY = 5;

    private static bool waitingServer = false;

    private static float nextTryTime = 0;

    public void Awake()
    {
        // nextTryTime is static, so only the first instance in a run sets the start delay, and
        // later instances keep the running schedule.
        if (nextTryTime == 0)
        {
            nextTryTime = UnityEngine.Time.realtimeSinceStartup + START_DELAY;
        }
    }

    public void Update()
    {
        TryToUpdateList();
    }

    /// <summary>
    /// At most one request at a time, and none before nextTryTime: the list when the cache is
    /// stale, otherwise the descriptions still missing. Only for a signed-in player.
    /// </summary>
    public static void TryToUpdateList()
    {
        if (!VersusMatchDataManager.USE_MULTIPLAYER || VersusMatchDataManager.Instance == null)
        {
            return;
        }
        if (waitingServer || VersusMatchDataManager.IsWaiting() || UnityEngine.Time.realtimeSinceStartup < nextTryTime || !SocialUtils.IsSocialLoggedIn())
        {
            return;
        }

        if (!VersusMatchListDataCache.IsCacheValid())
        {
            UpdateMatchList();
        }
        else if (VersusMatchListDataCache.GetMatchesList().GetReceivedAndNotFinishedMatchesIdsWithoutDescription().Length > 0)
        {
            UpdateMatchDescription();
        }
    }

    private static void UpdateMatchList()
    {
        if (!CmdGetToken.IsWaiting())
        {
            // Set before the call, because a refused request calls back synchronously and that
            // callback clears the flag again.
            waitingServer = true;
            VersusMatchDataManager.GetMatchesList(OnGetMatchListResponse);
        }
    }

    private static void UpdateMatchDescription()
    {
        if (!CmdGetToken.IsWaiting())
        {
            waitingServer = true;
            VersusMatchDataManager.GetReceivedMatchesDescriptions(OnGetReceivedMatchesDescriptionsResponse);
        }
    }

    private static void OnGetMatchListResponse(bool res, VersusMatchListData matchesList)
    {
        waitingServer = false;
        nextTryTime = UnityEngine.Time.realtimeSinceStartup + RETRY_DELAY;

        // After a successful list fetch, missing descriptions are requested at once without
        // waiting for the delay; the manager has already cleared curCmd before calling back.
        if (res && VersusMatchListDataCache.GetMatchesList().GetReceivedAndNotFinishedMatchesIdsWithoutDescription().Length > 0)
        {
            UpdateMatchDescription();
        }
    }

    private static void OnGetReceivedMatchesDescriptionsResponse(bool res, VersusMatchData[] matches)
    {
        waitingServer = false;
        // Whether the request succeeded or failed, the next attempt waits RETRY_DELAY seconds.
        nextTryTime = UnityEngine.Time.realtimeSinceStartup + RETRY_DELAY;
    }
}
