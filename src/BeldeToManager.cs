/*
 * Runs challenge server requests one at a time through a single MonoBehaviour that survives scene
 * loads. Each public static entry point first answers from a local cache where one exists.
 * Otherwise, if no command is in flight, it stores its arguments and callback on the instance,
 * records the pending command in nextCmd, sets curCmd to GET_TOKEN and requests a token.
 * onGetTokenRes then starts the real command and moves curCmd to match, while Update forwards
 * frames to whichever command class is active. Each result handler resets curCmd to NONE, decodes
 * the reply where needed, updates caches and calls the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BeldeToManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static methods reach all state through it, so a BeldeToManager must exist
    /// before any of them except IsWaiting and PlayerUpdate is called.
    /// </summary>
    public static BeldeToManager Instance;

    void Awake()
    {
        Instance = this;
        // Keeps the manager alive across scene loads, together with any command in flight and its
        // stored callback.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// NONE means idle, and every entry point accepts a new server request only in that state.
    /// </summary>
    private enum CurCmd
    {
        NONE,
        GET_TOKEN,
        ADD_NEW,
        GET_CHALLENGE,
        GET_CHALLENGE_LIST,
        REMOVE_CHALLENGES,
        PLAYER_UPDATE,
        GET_CHALLENGE_STATUS,
        CLAIM_PRIZE
    };

    /// <summary>
    /// Names only the command to run once the token arrives, so it has no NONE or GET_TOKEN member.
    /// It is never cleared, and onGetTokenRes reads it on both success and failure.
    /// </summary>
    private enum NextCmd
    {
        ADD_NEW,
        GET_CHALLENGE,
        GET_CHALLENGE_LIST,
        REMOVE_CHALLENGES,
        PLAYER_UPDATE,
        GET_CHALLENGE_STATUS,
        CLAIM_PRIZE
    };

    CurCmd curCmd;  //Current command sent to server
    NextCmd nextCmd;  //Next command to send to server

    BlackLordRes cb;
    string token;
    BlackLordRes addChallengeCb;
    BeldeToGetChallengeRes getChallengeCb;
    BeldeToGetChallengeListRes getChallengeListCb;
    BlackLordRes removeChallengeCb;
    BeldeToUpdateChallengeRes onUpdateChallengeCb;
    BeldeToGetChallengeStatusRes getGetChallengeStatusCb;
    BeldeToClaimPrizeRes onClaimPrizeCb;

    // Variables used to perform commands
    BeldeToData data;
    /// <summary>
    /// Shared by the get, status, update and claim commands. Because a new command cannot start
    /// until curCmd is back to NONE, the id the handlers read when caching is the one the request
    /// used.
    /// </summary>
    int challengeId;
    BeldeToLanguage language;
    List<int> challengeIds;
    string playerId;
    bool includeTesting = false;
    bool includeAll = false;

    //-----------------------------------------------------------------
    //                               Update
    //-----------------------------------------------------------------
    public void Update()
    {
        // Ticks only the static Update of the active command class; while idle or waiting on an
        // unknown state nothing is ticked.
        switch (curCmd)
        {
            case CurCmd.GET_TOKEN: CmdGetToken.Update(); break;
            case CurCmd.ADD_NEW: CmdBeldeToAddChallenge.Update(); break;
            case CurCmd.GET_CHALLENGE: CmdBeldeToGetChallenge.Update(); break;
            case CurCmd.GET_CHALLENGE_LIST: CmdBeldeToGetChallengeList.Update(); break;
            case CurCmd.REMOVE_CHALLENGES: CmdBeldeToRemoveChallenges.Update(); break;
            case CurCmd.PLAYER_UPDATE: CmdBeldeToPlayerUpdate.Update(); break;
            case CurCmd.GET_CHALLENGE_STATUS: CmdBeldeToGetChallengeStatus.Update(); break;
            case CurCmd.CLAIM_PRIZE: CmdBeldeToClaimPrize.Update(); break;
        }
    }

    //-----------------------------------------------------------------
    //                            IsWaiting
    //-----------------------------------------------------------------
    public static bool IsWaiting()
    {
        // Returns false when no manager exists, not only when it is idle.
        return Instance != null && Instance.curCmd != CurCmd.NONE;
    }

    //-----------------------------------------------------------------
    //                              METHODS
    //-----------------------------------------------------------------


    //-----------------------------------------------------------------
    //                          Add new Challenge
    //-----------------------------------------------------------------
    public static void Add(BeldeToData data, BlackLordRes addChallengeCb)
    {
        // The callback and data are stored before the token request because onGetTokenRes reads
        // them from the instance, and the data is encoded only when the token arrives.
        if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.ADD_NEW;
            Instance.addChallengeCb = addChallengeCb;
            Instance.data = data;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send Add command because the current command is: {0}", Instance.curCmd));
            // A busy manager does not queue the request; it reports failure at once with a null
            // payload.
            if (addChallengeCb != null)
                addChallengeCb(false, null);
        }
    }

    public static void GetChallenge(int challengeId, BeldeToLanguage language, BeldeToGetChallengeRes getChallengeCb)
    {
        GetChallenge(challengeId, language, false, getChallengeCb);
    }

    /// <summary>
    /// A cached copy is returned without contacting the server unless forceQueryOnDB is true.
    /// curCmd is not checked on that path, so it answers even while another command is running.
    /// </summary>
    public static void GetChallenge(int challengeId, BeldeToLanguage language, bool forceQueryOnDB, BeldeToGetChallengeRes getChallengeCb)
    {
        var cachedData = BeldeToDataCache.GetChallenge(challengeId);

        if (cachedData != null && !forceQueryOnDB)
        {
            if (getChallengeCb != null)
            {
                getChallengeCb(true, cachedData);
            }
        }
        else if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.GET_CHALLENGE;
            Instance.getChallengeCb = getChallengeCb;
            Instance.challengeId = challengeId;
            Instance.language = language;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send GetChallenge command because the current command is: {0}", Instance.curCmd));
            if (getChallengeCb != null)
                getChallengeCb(false, null);
        }
    }

    public static void GetChallengeList(BeldeToLanguage language, bool includeTesting, bool includeAll, BeldeToGetChallengeListRes getChallengeListCb)
    {
        GetChallengeList(language, includeTesting, includeAll, false, getChallengeListCb);
    }

    /// <summary>
    /// The list cache takes no arguments, so a cached list is returned whatever language,
    /// includeTesting and includeAll are passed, unless forceQueryOnDB is set.
    /// </summary>
    public static void GetChallengeList(BeldeToLanguage language, bool includeTesting, bool includeAll, bool forceQueryOnDB, BeldeToGetChallengeListRes getChallengeListCb)
    {
        var cachedData = BeldeToChallengeListCache.GetChallengeList();

        if (cachedData != null && !forceQueryOnDB)
        {
            Debug.Log("Returned from cache");
            if (getChallengeListCb != null)
            {
                getChallengeListCb(true, cachedData);
            }
        }
        else if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.GET_CHALLENGE_LIST;
            Instance.getChallengeListCb = getChallengeListCb;
            Instance.language = language;
            Instance.includeTesting = includeTesting;
            Instance.includeAll = includeAll;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send GetChallengeList command because the current command is: {0}", Instance.curCmd));
            if (getChallengeListCb != null)
                getChallengeListCb(false, null);
        }
    }

    /// <summary>
    /// No cache is consulted. The list object is kept by reference until the remove command starts
    /// after the token arrives.
    /// </summary>
    public static void RemoveChallanges(List<int> challengeIds, BlackLordRes removeChallengeCb)
    {
        if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.REMOVE_CHALLENGES;
            Instance.removeChallengeCb = removeChallengeCb;
            Instance.challengeIds = challengeIds;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send RemoveChallenges command because the current command is: {0}", Instance.curCmd));
            if (removeChallengeCb != null)
                removeChallengeCb(false, null);
        }
    }

    /// <summary>
    /// Copies the current player id onto the instance, where onGetTokenRes reads it when the update
    /// command starts. If no manager exists, the callback receives (false, false) instead of a null
    /// dereference.
    /// </summary>
    public static void PlayerUpdate(int challengeId, BeldeToUpdateChallengeRes onUpdateChallengeCb)
    {
        RefreshPlayerId();

        if (Instance == null)
        {
            Debug.LogWarning("BeldeToManager is not available");
            if (onUpdateChallengeCb != null)
            {
                onUpdateChallengeCb(false, false);
            }
        }
        else if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.PLAYER_UPDATE;
            Instance.onUpdateChallengeCb = onUpdateChallengeCb;
            Instance.challengeId = challengeId;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send UpdateChallenge command because the current command is: {0}", Instance.curCmd));
            if (onUpdateChallengeCb != null)
                onUpdateChallengeCb(false, false);
        }
    }

    /// <summary>
    /// Unlike the other getters, this one has no flag to bypass the cache. After a fetch, the same
    /// status is returned without a server call until its cache entry expires.
    /// </summary>
    public static void GetChallengeStatus(int challengeId, BeldeToGetChallengeStatusRes challengeStatusCb)
    {
        var cachedData = BeldeToStatusCache.GetChallengeStatus(challengeId);

        if (cachedData != null)
        {
            if (challengeStatusCb != null)
            {
                challengeStatusCb(true, cachedData);
            }
        }
        else if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.GET_CHALLENGE_STATUS;
            Instance.getGetChallengeStatusCb = challengeStatusCb;
            Instance.challengeId = challengeId;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send GetChallengeStatus command because the current command is: {0}", Instance.curCmd));
            if (challengeStatusCb != null)
                challengeStatusCb(false, null);
        }
    }

    /// <summary>
    /// Like PlayerUpdate, it refreshes the player id here because the claim command sends it.
    /// </summary>
    public static void ClaimPrize(int challengeId, BeldeToClaimPrizeRes claimPrizeCb)
    {
        RefreshPlayerId();

        if (Instance.curCmd == CurCmd.NONE)
        {
            Instance.curCmd = CurCmd.GET_TOKEN;
            Instance.nextCmd = NextCmd.CLAIM_PRIZE;
            Instance.onClaimPrizeCb = claimPrizeCb;
            Instance.challengeId = challengeId;
            CmdGetToken.GetToken(onGetTokenRes);
        }
        else
        {
            Debug.LogWarning(string.Format("BeldeToManager. Warning. Cannot send ClaimPrize command because the current command is: {0}", Instance.curCmd));
            if (claimPrizeCb != null)
                claimPrizeCb(false, null);
        }
    }

    //-----------------------------------------------------------------
    //                          HADDLERS
    //-----------------------------------------------------------------

    private static void RefreshPlayerId()
    {
        // Does nothing when no manager exists.
        if (Instance != null)
            Instance.playerId = GamePlayer.FacebookPlayerId;
    }

    /// <summary>
    /// On success, it moves curCmd from GET_TOKEN to the command named by nextCmd. It then passes
    /// the fresh token, together with the arguments stored by the entry point, to that command's
    /// static start method.
    /// </summary>
    private static void onGetTokenRes(bool res, string token)
    {
        if (res)
        {
            switch (Instance.nextCmd)
            {
                case NextCmd.ADD_NEW:
                    Instance.curCmd = CurCmd.ADD_NEW;
                    CmdBeldeToAddChallenge.AddChallenge(Instance.data.Encode(), token, Instance.onAddChallengeRes);
                    break;
                case NextCmd.REMOVE_CHALLENGES:
                    Instance.curCmd = CurCmd.REMOVE_CHALLENGES;
                    CmdBeldeToRemoveChallenges.RemoveChallenges(Instance.challengeIds, token, Instance.onRemoveChallengesRes);
                    break;
                case NextCmd.GET_CHALLENGE:
                    Instance.curCmd = CurCmd.GET_CHALLENGE;
                    CmdBeldeToGetChallenge.GetChallenge(Instance.challengeId, Instance.language, token, Instance.onGetChallengeRes);
                    break;
                case NextCmd.GET_CHALLENGE_LIST:
                    Instance.curCmd = CurCmd.GET_CHALLENGE_LIST;
                    CmdBeldeToGetChallengeList.GetChallengeList(token, Instance.language, Instance.includeTesting, Instance.includeAll, Instance.onGetChallengeListRes);
                    break;
                case NextCmd.GET_CHALLENGE_STATUS:
                    Instance.curCmd = CurCmd.GET_CHALLENGE_STATUS;
                    CmdBeldeToGetChallengeStatus.GetChallengeStatus(Instance.challengeId, token, Instance.onGetChallengeStatusRes);
                    break;
                case NextCmd.PLAYER_UPDATE:
                    Instance.curCmd = CurCmd.PLAYER_UPDATE;
                    CmdBeldeToPlayerUpdate.UpdateChallenge(Instance.challengeId, Instance.playerId, token, Instance.onUpdateChallengeRes);
                    break;
                case NextCmd.CLAIM_PRIZE:
                    Instance.curCmd = CurCmd.CLAIM_PRIZE;
                    CmdBeldeToClaimPrize.ClaimPrize(Instance.challengeId, Instance.playerId, token, Instance.onClaimPrizeRes);
                    break;
            }
        }
        else
        {
            // On token failure, the manager returns to idle first and then reports failure to the
            // pending command's callback. The payload is null, or false for the update callback,
            // matching the busy path.
            Instance.curCmd = CurCmd.NONE;
            switch (Instance.nextCmd)
            {
                case NextCmd.ADD_NEW: if (Instance.addChallengeCb != null) Instance.addChallengeCb(false, null); break;
                case NextCmd.REMOVE_CHALLENGES: if (Instance.removeChallengeCb != null) Instance.removeChallengeCb(false, null); break;
                case NextCmd.GET_CHALLENGE: if (Instance.getChallengeCb != null) Instance.getChallengeCb(false, null); break;
                case NextCmd.GET_CHALLENGE_LIST: if (Instance.getChallengeListCb != null) Instance.getChallengeListCb(false, null); break;
                case NextCmd.GET_CHALLENGE_STATUS: if (Instance.getGetChallengeStatusCb != null) Instance.getGetChallengeStatusCb(false, null); break;
                case NextCmd.PLAYER_UPDATE: if (Instance.onUpdateChallengeCb != null) Instance.onUpdateChallengeCb(false, false); break;
                case NextCmd.CLAIM_PRIZE: if (Instance.onClaimPrizeCb != null) Instance.onClaimPrizeCb(false, null); break;
            }
        }
    }

    void onAddChallengeRes(bool res, string str)
    {
        // curCmd is cleared before the callback runs, here and in every handler below, so a
        // callback can start a new command straight away.
        curCmd = CurCmd.NONE;
        if (Instance.addChallengeCb != null)
            Instance.addChallengeCb(res, str);
    }

    void onGetChallengeRes(bool res, string json)
    {
        curCmd = CurCmd.NONE;
        if (res)
        {
            // A null reply or the literal text "empty" counts as success with no challenge: the
            // callback gets (true, null) and nothing is cached.
            if (json == null || string.Compare(json, "empty") == 0)
            {
                if (Instance.getChallengeCb != null)
                    Instance.getChallengeCb(res, null);
            }
            else
            {
                Debug.Log(string.Format("json: {0}", json));
                Hashtable ht = (Hashtable)MiniJSON.jsonDecode(json);


                BeldeToData data = new BeldeToData(ht);
                // Caches under the id that was requested, not an id read from the reply.
                BeldeToDataCache.UpdateChallenge(Instance.challengeId, data);

                if (Instance.getChallengeCb != null)
                    Instance.getChallengeCb(res, data);
            }
        }
        else
        {
            if (Instance.getChallengeCb != null)
                Instance.getChallengeCb(false, null);
        }
    }

    void onGetChallengeListRes(bool res, string json)
    {
        curCmd = CurCmd.NONE;
        // When no callback was given, nothing is decoded and the list cache is left unchanged.
        if (Instance.getChallengeListCb != null)
        {
            var list = new List<BeldeToData>();
            // On failure the callback still receives an empty list, not null. On success the reply
            // must decode to an array of objects; each object becomes a BeldeToData, and the whole
            // list replaces the cached one.
            if (res)
            {
                var arr = (ArrayList)MiniJSON.jsonDecode(json);
                for (int i = 0; i < arr.Count; i++)
                {
                    list.Add(new BeldeToData((Hashtable)arr[i]));
                }

                BeldeToChallengeListCache.UpdateChallengeList(list);
            }

            Instance.getChallengeListCb(res, list);
        }
    }

    void onRemoveChallengesRes(bool res, string str)
    {
        curCmd = CurCmd.NONE;
        if (Instance.removeChallengeCb != null)
            Instance.removeChallengeCb(res, str);
    }

    void onUpdateChallengeRes(bool res, string str)
    {
        curCmd = CurCmd.NONE;
        if (Instance.onUpdateChallengeCb != null)
        {
            if (res)
            {
                // The second flag is true only when the reply text equals "ok". Any other
                // successful reply gives (true, false), and a failed request gives (false, false).
                if (string.Compare(str, "ok") == 0)
                {
                    Instance.onUpdateChallengeCb(res, true);
                }
                else
                {
                    Instance.onUpdateChallengeCb(res, false);
                }
            }
            else
                Instance.onUpdateChallengeCb(false, false);
        }
    }

    void onGetChallengeStatusRes(bool res, string json)
    {
        curCmd = CurCmd.NONE;
        // As with the list, nothing is decoded or cached when no callback was given.
        if (Instance.getGetChallengeStatusCb != null)
        {
            // The text "empty" and a reply that decodes to null both end as (false, null). Only a
            // decoded object is cached, under the requested id.
            if (res && json != "empty")
            {
                Hashtable ht = (Hashtable)MiniJSON.jsonDecode(json);
                if (ht != null)
                {
                    var status = new BeldeToStatus(ht);
                    BeldeToStatusCache.UpdateStatus(Instance.challengeId, status);
                    Instance.getGetChallengeStatusCb(res, status);
                }
                else
                {
                    Debug.LogError("Received null json: " + json);
                    Instance.getGetChallengeStatusCb(false, null);
                }
            }
            else
                Instance.getGetChallengeStatusCb(false, null);
        }
    }

    void onClaimPrizeRes(bool res, string json)
    {
        curCmd = CurCmd.NONE;
        if (Instance.onClaimPrizeCb != null)
        {
            // The prize is never cached, so every claim goes to the server.
            if (res)
            {
                Hashtable ht = (Hashtable)MiniJSON.jsonDecode(json);
                var prize = new BeldeToClaimPrize(ht);
                Instance.onClaimPrizeCb(res, prize);
            }
            else
                Instance.onClaimPrizeCb(false, null);
        }
    }
}
