/*
 * Runs the client side of versus-match server calls one at a time and folds each answer into
 * VersusMatchListDataCache. Every public entry point first asks CmdGetToken for a token. While it
 * does, curCmd is GET_TOKEN and nextCmd holds the call to make afterwards. OnGetTokenRes then
 * starts that call, and the matching handler stores the result and invokes the caller's callback.
 * While a request is out, Update forwards each frame to the active command's static Update. A
 * second request made while one is busy is refused with a false callback, not queued.
 */
using System;
using System.Collections;

using UnityEngine;

public class VersusMatchDataManager : MonoBehaviour
{
    /// <summary>
    /// Callback types for the public requests; each gets false on refusal, token failure or server
    /// failure, with null in place of any data.
    /// </summary>
    public delegate void VersusSendMatchResponse(bool res, string matchId);
    public delegate void VersusSendMatchReplyResponse(bool res);
    public delegate void VersusGetMatchesListResponse(bool res, VersusMatchListData matchList);
    public delegate void VersusRemoveFinishedMatchesResponse(bool res);
    public delegate void VersusGetMatchesDescriptionResponse(bool res, VersusMatchData[] matches);

    /// <summary>
    /// Which request is in flight; NONE means the manager accepts a new one, and GET_TOKEN covers
    /// the token step that precedes each of the other five.
    /// </summary>
    private enum CurCmd
    {
        NONE,
        GET_TOKEN,
        SEND_VERSUS_MATCH,
        SEND_REPLY_VERSUS_MATCH,
        GET_VERSUS_MATCH_LIST,
        GET_VERSUS_MATCH_DESCRIPTION,
        REMOVE_VERSUS_FINISHED_MATCH,
    };

    /// <summary>
    /// The request to start once the token arrives; only OnGetTokenRes reads it, so while curCmd is
    /// NONE it still holds the last request's kind.
    /// </summary>
    private enum NextCmd
    {
        SEND_VERSUS_MATCH,
        SEND_REPLY_VERSUS_MATCH,
        GET_VERSUS_MATCH_LIST,
        GET_VERSUS_MATCH_DESCRIPTION,
        REMOVE_VERSUS_FINISHED_MATCHES,
    }

    /// <summary>
    /// Set in Awake; the static entry points dereference it without a check, so Awake must have run
    /// first, and only IsWaiting tolerates null.
    /// </summary>
    public static VersusMatchDataManager Instance;

    private CurCmd curCmd = CurCmd.NONE;
    private NextCmd nextCmd;

    /// <summary>
    /// One slot per request kind, overwritten by the next request of that kind; because curCmd
    /// admits one request at a time, a slot is never replaced while its answer is pending.
    /// </summary>
    private VersusSendMatchResponse versusSendMatchResponseCb;
    private VersusSendMatchReplyResponse versusSendMatchReplyResponseCb;
    private VersusGetMatchesListResponse versusGetMatchesListResponseCb;
    private VersusRemoveFinishedMatchesResponse versusRemoveFinishedMatchesResponseCb;
    private VersusGetMatchesDescriptionResponse versusGetMatchesDescriptionResponseCb;

    /// <summary>
    /// Refreshed from GamePlayer.FacebookPlayerId by RefreshPlayerIdAndValidateCache and sent with
    /// every command.
    /// </summary>
    private string playerId = null;

    /// <summary>
    /// The match kept between request and answer: OnSendMatchRes stamps and caches this same
    /// object, and OnSendReplyMatchRes removes its id from the received list.
    /// </summary>
    private VersusMatchData matchData;
    /// <summary>
    /// The matches whose ids OnRemoveFinishedMatchesRes drops from the finished list after the
    /// server accepts.
    /// </summary>
    private VersusMatchData[] matchesData;

    /// <summary>
    /// Multiplayer is off in this version of the game: the list is not refreshed on its own, no
    /// reply is retried and the menu's match icons stay hidden. The commands themselves still run.
    /// </summary>
    public static bool USE_MULTIPLAYER = false;

    private void Awake()
    {
        // Registers this component as the shared instance and keeps its GameObject across scene
        // loads.
        Instance = this;
        DontDestroyOnLoad(this);
    }

    public void Update()
    {
        // Pumps only the command in flight; with NONE nothing runs, and during GET_TOKEN only the
        // token command advances.
        switch (curCmd)
        {
            case CurCmd.GET_TOKEN:
                CmdGetToken.Update();
                break;
            case CurCmd.SEND_VERSUS_MATCH:
                CmdVersusMatchSendMatch.Update();
                break;
            case CurCmd.SEND_REPLY_VERSUS_MATCH:
                CmdVersusMatchSendReplyMatch.Update();
                break;
            case CurCmd.GET_VERSUS_MATCH_LIST:
                CmdVersusMatchGetList.Update();
                break;
            case CurCmd.GET_VERSUS_MATCH_DESCRIPTION:
                CmdVersusMatchGetDescription.Update();
                break;
            case CurCmd.REMOVE_VERSUS_FINISHED_MATCH:
                CmdVersusMatchRemoveFinishedMatches.Update();
                break;
        }
    }

    public static bool IsWaiting()
    {
        // False when no instance exists yet, so this can be polled before Awake.
        return (Instance != null) && (Instance.curCmd != CurCmd.NONE);
    }

    public static void SendMatchToServer(VersusMatchData matchData, VersusSendMatchResponse callback = null)
    {
        // Takes the current player id and drops another player's cached list before anything is
        // sent.
        RefreshPlayerIdAndValidateCache();

        // Refused when another manager request is active or a token fetch is already running.
        if (Instance.curCmd == CurCmd.NONE && !CmdGetToken.IsWaiting())
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.SEND_VERSUS_MATCH;
            Instance.versusSendMatchResponseCb = callback;
            Instance.matchData = matchData;
            // Writes the sender id into the caller's object, which is kept by reference and later
            // stored in the cache itself.
            Instance.matchData.SenderId = Instance.playerId;

            // The send itself starts in OnGetTokenRes once the token comes back.
            CmdGetToken.GetToken(OnGetTokenRes);
        }
        else
        {
            UnityEngine.Debug.LogWarning(string.Format("VersusMatchDataManager. Warning. Cannot send SendMatchToServer command because the current command is: {0} or another token query is in progress", Instance.curCmd));
            if (callback != null)
            {
                // A refusal reports failure synchronously, before this method returns.
                callback(false, null);
            }
        }
    }

    public static void SendMatchReplyToServer(VersusMatchData matchData, VersusSendMatchReplyResponse callback = null)
    {
        if (Instance.curCmd == CurCmd.NONE && !CmdGetToken.IsWaiting())
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.SEND_REPLY_VERSUS_MATCH;
            Instance.versusSendMatchReplyResponseCb = callback;
            Instance.matchData = matchData;
            // ReceiverId is set on the caller's object before the token request.
            Instance.matchData.ReceiverId = Instance.playerId;

            CmdGetToken.GetToken(OnGetTokenRes);
        }
        else
        {
            UnityEngine.Debug.LogWarning(string.Format("VersusMatchDataManager. Warning. Cannot send SendMatchReplyToServer command because the current command is: {0} or another token query is in progress", Instance.curCmd));
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    public static void RemoveFinishedMatches(VersusMatchData[] matchesData, VersusRemoveFinishedMatchesResponse callback)
    {
        RefreshPlayerIdAndValidateCache();

        if (Instance.curCmd == CurCmd.NONE && !CmdGetToken.IsWaiting())
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.REMOVE_VERSUS_FINISHED_MATCHES;
            Instance.versusRemoveFinishedMatchesResponseCb = callback;
            // Stored by reference; the array is walked only after the server accepts the removal.
            Instance.matchesData = matchesData;

            CmdGetToken.GetToken(OnGetTokenRes);
        }
        else
        {
            UnityEngine.Debug.LogWarning(string.Format("VersusMatchDataManager. Warning. Cannot send RemoveFinishedMatches command because the current command is: {0} or another token query is in progess", Instance.curCmd));
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    /// <summary>
    /// Fetches the match list; the cached Version goes with the request, so the server can answer
    /// that nothing changed.
    /// </summary>
    public static void GetMatchesList(VersusGetMatchesListResponse callback = null)
    {
        RefreshPlayerIdAndValidateCache();

        if (Instance.curCmd == CurCmd.NONE && !CmdGetToken.IsWaiting())
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.GET_VERSUS_MATCH_LIST;
            Instance.versusGetMatchesListResponseCb = callback;

            CmdGetToken.GetToken(OnGetTokenRes);
        }
        else
        {
            UnityEngine.Debug.LogWarning(string.Format("VersusMatchDataManager. Warning. Cannot send GetMatchesList command because the current command is: {0} or another token query is in progress", Instance.curCmd));
            if (callback != null)
            {
                callback(false, null);
            }
        }
    }

    public static void GetReceivedMatchesDescriptions(VersusGetMatchesDescriptionResponse callback = null)
    {
        RefreshPlayerIdAndValidateCache();

        // Nothing to fetch: answers success at once from the cache, without a token or the busy
        // check, so this succeeds even while another request runs.
        if (VersusMatchListDataCache.GetMatchesList().GetReceivedAndNotFinishedMatchesIdsWithoutDescription().Length == 0)
        {
            if (callback != null)
            {
                callback(true, VersusMatchListDataCache.GetMatchesList().GetReceivedAndNotFinishedMatchesWithDescription());
            }
            return;
        }

        if (Instance.curCmd == CurCmd.NONE && !CmdGetToken.IsWaiting())
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.GET_VERSUS_MATCH_DESCRIPTION;
            Instance.versusGetMatchesDescriptionResponseCb = callback;

            CmdGetToken.GetToken(OnGetTokenRes);
        }
        else
        {
            UnityEngine.Debug.LogWarning(string.Format("VersusMatchDataManager. Warning. Cannot send GetReceivedMatchesDescriptions command because the current command is: {0} or another token query is in progress", Instance.curCmd));
            if (callback != null)
            {
                callback(false, null);
            }
        }
    }

    /// <summary>
    /// Clears GET_TOKEN first, so a token failure leaves the manager free for the next request.
    /// </summary>
    private static void OnGetTokenRes(bool res, string token)
    {
        Instance.curCmd = CurCmd.NONE;

        if (res)
        {
            switch (Instance.nextCmd)
            {
                case NextCmd.SEND_VERSUS_MATCH:
                    // curCmd is set before the call, so a command that answered synchronously
                    // would have its handler reset curCmd to NONE after this, not before.
                    Instance.curCmd = CurCmd.SEND_VERSUS_MATCH;
                    CmdVersusMatchSendMatch.SendMatch(Instance.playerId, Instance.matchData, token, Instance.OnSendMatchRes);
                    break;
                case NextCmd.SEND_REPLY_VERSUS_MATCH:
                    Instance.curCmd = CurCmd.SEND_REPLY_VERSUS_MATCH;
                    CmdVersusMatchSendReplyMatch.SendMatchReply(Instance.playerId, Instance.matchData, token, Instance.OnSendReplyMatchRes);
                    break;
                case NextCmd.GET_VERSUS_MATCH_LIST:
                    Instance.curCmd = CurCmd.GET_VERSUS_MATCH_LIST;
                    // Version is read now, after any reset done when the request was made, so a
                    // fresh cache sends DEFAULT_VERSION.
                    CmdVersusMatchGetList.GetList(Instance.playerId, VersusMatchListDataCache.GetMatchesList().Version, token, Instance.OnGetMatchListRes);
                    break;
                case NextCmd.GET_VERSUS_MATCH_DESCRIPTION:
                    Instance.curCmd = CurCmd.GET_VERSUS_MATCH_DESCRIPTION;
                    // The ids are recomputed here, so they reflect any cache change made while the
                    // token was pending.
                    CmdVersusMatchGetDescription.GetDescriptions(Instance.playerId, VersusMatchListDataCache.GetMatchesList().GetReceivedAndNotFinishedMatchesIdsWithoutDescription(), token, Instance.OnGetMatchDescriptionsRes);
                    break;
                case NextCmd.REMOVE_VERSUS_FINISHED_MATCHES:
                    Instance.curCmd = CurCmd.REMOVE_VERSUS_FINISHED_MATCH;
                    CmdVersusMatchRemoveFinishedMatches.RemoveFinishedMatches(Instance.playerId, Instance.matchesData, token, Instance.OnRemoveFinishedMatchesRes);
                    break;
            }
        }
        else
        {
            // Token failure: the command is never sent, and only the callback of the pending kind
            // is told.
            switch (Instance.nextCmd)
            {
                case NextCmd.SEND_VERSUS_MATCH:
                    if (Instance.versusSendMatchResponseCb != null)
                    {
                        Instance.versusSendMatchResponseCb(false, null);
                    }
                    break;
                case NextCmd.SEND_REPLY_VERSUS_MATCH:
                    if (Instance.versusSendMatchReplyResponseCb != null)
                    {
                        Instance.versusSendMatchReplyResponseCb(false);
                    }
                    break;
                case NextCmd.GET_VERSUS_MATCH_LIST:
                    if (Instance.versusGetMatchesListResponseCb != null)
                    {
                        Instance.versusGetMatchesListResponseCb(false, null);
                    }
                    break;
                case NextCmd.GET_VERSUS_MATCH_DESCRIPTION:
                    if (Instance.versusGetMatchesDescriptionResponseCb != null)
                    {
                        Instance.versusGetMatchesDescriptionResponseCb(false, null);
                    }
                    break;
                case NextCmd.REMOVE_VERSUS_FINISHED_MATCHES:
                    if (Instance.versusRemoveFinishedMatchesResponseCb != null)
                    {
                        Instance.versusRemoveFinishedMatchesResponseCb(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// On success the match becomes a local sent entry at once. It gets the server id, the current
    /// UTC time converted by DateUtil and a cleared description, and AddSentMatch adds it unless
    /// the id exists. Marking the cache valid postpones the next list fetch by
    /// CacheValidTimeInMinutes.
    /// </summary>
    private void OnSendMatchRes(bool res, string newMatchId)
    {
        curCmd = CurCmd.NONE;

        if (res)
        {
            matchData.MatchId = newMatchId;
            matchData.CreationDate = DateUtil.ConvertToInt32(DateTime.UtcNow);
            matchData.ClearDescription();
            VersusMatchListDataCache.AddSentMatch(matchData);
            VersusMatchListDataCache.SetCacheValid();

            if (versusSendMatchResponseCb != null)
            {
                versusSendMatchResponseCb(true, newMatchId);
            }
        }
        else
        {
            if (versusSendMatchResponseCb != null)
            {
                versusSendMatchResponseCb(false, null);
            }
        }
    }

    private void OnSendReplyMatchRes(bool res, string str)
    {
        curCmd = CurCmd.NONE;

        if (res)
        {
            // The replied match leaves the received list by id.
            VersusMatchListDataCache.RemoveReceivedMatch(matchData);
            VersusMatchListDataCache.SetCacheValid();

            if (versusSendMatchReplyResponseCb != null)
            {
                versusSendMatchReplyResponseCb(true);
            }
        }
        else
        {
            if (versusSendMatchReplyResponseCb != null)
            {
                versusSendMatchReplyResponseCb(false);
            }
        }
    }

    private void OnGetMatchListRes(bool res, string json)
    {
        curCmd = CurCmd.NONE;

        if (res)
        {
            // The literal SameVersion, in any case, means the server list equals the cached
            // Version, so the cache is kept and only its timer restarts.
            if (!string.Equals(json, "SameVersion", StringComparison.InvariantCultureIgnoreCase))
            {
                // Any other body is parsed and merged. A non-object root makes FromJson throw
                // after curCmd was already cleared, and the callback is then not reached.
                VersusMatchListData receivedMatchList = VersusMatchListData.FromJson(json);
                VersusMatchListDataCache.UpdateMatches(receivedMatchList);
            }

            VersusMatchListDataCache.SetCacheValid();

            if (versusGetMatchesListResponseCb != null)
            {
                // The callback gets the cache's live list, not a copy.
                versusGetMatchesListResponseCb(true, VersusMatchListDataCache.GetMatchesList());
            }
        }
        else
        {
            if (versusGetMatchesListResponseCb != null)
            {
                versusGetMatchesListResponseCb(false, null);
            }
        }
    }

    private void OnGetMatchDescriptionsRes(bool res, string json)
    {
        curCmd = CurCmd.NONE;

        if (res)
        {
            // The answer is read as an array of objects with MatchId and Description; any other
            // root is ignored, yet the request still counts as a success.
            object decoded = MiniJSON.jsonDecode(json);

            if (decoded is ArrayList)
            {
                ArrayList array = (ArrayList)decoded;

                // Each element is cast to Hashtable, so an element of another JSON type throws.
                foreach (Hashtable item in array)
                {
                    string matchId = MiniJSONUtils.GetString(item, "MatchId", string.Empty);
                    string descriptionBase64 = MiniJSONUtils.GetString(item, "Description", string.Empty);

                    // Entries lacking either field are skipped, and ids not in the received list
                    // change nothing in the cache.
                    if (!string.IsNullOrEmpty(matchId) && !string.IsNullOrEmpty(descriptionBase64))
                    {
                        VersusMatchListDataCache.UpdateReceivedMatchDescription(matchId, descriptionBase64);
                    }
                }
            }

            VersusMatchListDataCache.SetCacheValid();

            if (versusGetMatchesDescriptionResponseCb != null)
            {
                // Returns every described pending received match, including ones described before
                // this request.
                versusGetMatchesDescriptionResponseCb(true, VersusMatchListDataCache.GetMatchesList().GetReceivedAndNotFinishedMatchesWithDescription());
            }
        }
        else
        {
            if (versusGetMatchesDescriptionResponseCb != null)
            {
                versusGetMatchesDescriptionResponseCb(false, null);
            }
        }
    }

    private void OnRemoveFinishedMatchesRes(bool res, string str)
    {
        curCmd = CurCmd.NONE;

        if (res)
        {
            // Each match is removed from the finished list by its id.
            foreach (var matchData in matchesData)
            {
                VersusMatchListDataCache.RemoveFinishedMatch(matchData);
            }
            if (versusRemoveFinishedMatchesResponseCb != null)
            {
                versusRemoveFinishedMatchesResponseCb(true);
            }
        }
        else
        {
            if (versusRemoveFinishedMatchesResponseCb != null)
            {
                versusRemoveFinishedMatchesResponseCb(false);
            }
        }
    }

    /// <summary>
    /// Called at the start of most requests. A new empty list has an empty PlayerId, so it is reset
    /// again on each call until a merged server list supplies the player's id.
    /// </summary>
    private static void RefreshPlayerIdAndValidateCache()
    {
        Instance.playerId = GamePlayer.FacebookPlayerId;

        //	Reset cache if is from previous player
        if (VersusMatchListDataCache.GetMatchesList().PlayerId != Instance.playerId)
        {
            // ResetCache also invalidates the timer, so the updater fetches a full list on its
            // next check.
            VersusMatchListDataCache.ResetCache();
        }
    }
}
