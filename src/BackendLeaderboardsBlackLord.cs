/*
 * Leaderboard backend that forwards requests to LeaderboardManager.Instance and keeps the last
 * fetched scores. Each request stores the caller's callback in onCmdResult, so a newer request
 * replaces the callback of one still running. The stored callback is not cleared after use.
 * Fetched lists are cached in blLeaderboardData and read back with GetScoreData after the callback
 * reports success. isWaitingResponse is never set here, so IsWaitingResponse stays false.
 */
using System.Collections.Generic;
using UnityEngine;
using com.fenrerastudios.blacklord;

public class BackendLeaderboardsBlackLord : BackendLeaderboardsBase
{
    private static BackendLeaderboardsBlackLord Instance;
    private List<GameLeaderboard> blLeaderboardData;
    private bool isWaitingResponse;

    private SolnoLioCommandResult onCmdResult;

    public static BackendLeaderboardsBlackLord GetInstance()
    {
        if (Instance == null) 
        {
            Instance = new BackendLeaderboardsBlackLord();
            Instance.isWaitingResponse = false;
        }

        return Instance;
    }

    public bool IsServiceAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool IsWaitingResponse()
    {
        return isWaitingResponse;
    }

    public void ReportScore ( string lbId, int score, int playerLevel, SolnoLioCommandResult onCmdResult )
    {
        this.onCmdResult = onCmdResult;

        // The player id and name come from GamePlayer, not from the caller, and the manager's
        // reply is wrapped for onScoreReported.
        LeaderboardManager.Instance.ReportScore ( GamePlayer.PlayerId, GamePlayer.PlayerName, lbId, score, playerLevel, new BlackLordRes( onScoreReported ) );
    }

    void onScoreReported( bool res, string resStr )
    {
        if ( onCmdResult != null )
        {
            onCmdResult (res, resStr);
        }            
    }

    public void GetScores ( string lbId, int startPos, int count, LeaderboardTime timeScope, SolnoLioCommandResult onCmdResult )
    {
        this.onCmdResult = onCmdResult;

        LeaderboardManager.Instance.GetScores( lbId, startPos, count, timeScope, new BlackLordGetScoresRes ( onGetScoresDone ) );
    }

    public void GetScoresFriends ( string lbId, LeaderboardTime timeScope, string[] friendList, SolnoLioCommandResult onCmdResult )
    {
        this.onCmdResult = onCmdResult;

        // Friend scores also send the current player's id alongside the friend list.
        LeaderboardManager.Instance.GetScoresFriends ( lbId, timeScope, GamePlayer.PlayerId, friendList, new BlackLordGetScoresRes ( onGetScoresDone ) );
    }

    public void GetTimeLeftToReset( BlackLordGetTimeLeftToResetRes ber )
    {

    }

    public void GetScoreById ( string playerId, string lbId, BlackLordGetScoreByIdRes ber )
    {

    }

    /// <summary>
    /// Both score queries share this handler. On success the list replaces the cache; on failure
    /// the cache keeps the previous list and the caller gets the text Unknown error.
    /// </summary>
    void onGetScoresDone ( bool res, List<GameLeaderboard> lbs )
    {
        if ( res )
        {
            blLeaderboardData = lbs;

            if ( onCmdResult != null )
            {
                onCmdResult ( res, string.Empty );
            }                
        }
        else
        {
            if ( onCmdResult != null )
            {
                onCmdResult ( res, "Unknown error" );
            }                
        }
    }

    public List<GameLeaderboard> GetScoreData ()
    {
        return blLeaderboardData;
    }

    public void ShowDashboard()
    {
        Debug.Log("Not default dashboard for leaderboards in BlackLord yet");
    }
}
