/*
 * Leaderboard backend over Unity's Social API. Each request stores one shared callback, sets
 * isWaitingResponse and starts an asynchronous Social call. Its handler calls the stored callback
 * once, nulls it and clears the flag. Both score queries pass only the leaderboard id to
 * Social.LoadScores. Loaded scores are cached in blLeaderboardData and read with GetScoreData.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class BackendLeaderboardsGameCenter : BackendLeaderboardsBase
{
	public static BackendLeaderboardsGameCenter Instance;	
    private List<GameLeaderboard> blLeaderboardData;

	private bool isWaitingResponse;

	public static BackendLeaderboardsGameCenter GetInstance()
	{
		if (Instance == null) 
		{
		    Instance = new BackendLeaderboardsGameCenter();
			Instance.isWaitingResponse = false;
		}
		
		return Instance;
	}
	
	public bool IsWaitingResponse()
	{
		return isWaitingResponse;
	}

    private SolnoLioCommandResult onCmdResult;

    /// <summary>
    /// The playerLevel argument is not sent, and the int score is widened to the long that
    /// Social.ReportScore takes.
    /// </summary>
    public void ReportScore ( string categoryId, int score, int playerLevel, SolnoLioCommandResult onCmdResult )
    {
        this.onCmdResult = onCmdResult;

        isWaitingResponse = true;
        Social.ReportScore(score, categoryId, onReportScoreFinished);
    }

    public void GetScores ( string categoryId, int fromRange, int count, LeaderboardTime timeScope, SolnoLioCommandResult onCmdResult )
    {
        ++fromRange;

        this.onCmdResult = onCmdResult;

        isWaitingResponse = true;
        Social.LoadScores(categoryId, onScoresLoaded);
    }

    public void GetScoresFriends ( string categoryId, LeaderboardTime timeScope, string[] friendList, SolnoLioCommandResult onCmdResult )
    {
        this.onCmdResult = onCmdResult;

        isWaitingResponse = true;
        Social.LoadScores(categoryId, onScoresLoaded);
    }

    public List<GameLeaderboard> GetScoreData ()
    {
        return blLeaderboardData;
    }

    public void ShowDashboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void onLoadCategoryTitlesFailed( string error)
    {
        if ( onCmdResult != null )
        {
            onCmdResult(false, error);
            onCmdResult = null;
        }
            
        isWaitingResponse = false;
    }

    public void onCategoriesLoaded( List<GameCenterLeaderboard> leaderboards )
    {
        if ( onCmdResult != null )
        {
            onCmdResult(true, string.Empty);
            onCmdResult = null;
        }            

        for ( int i = 0 ; i < leaderboards.Count ; i ++ )
        {
        }

        isWaitingResponse = false;
    }

    /// <summary>
    /// A null stored callback means no request is pending for this reply, and that case is only
    /// logged.
    /// </summary>
    public void onReportScoreFinished( bool res  )
    {
        if ( onCmdResult != null )
        {
            onCmdResult(res, string.Empty);
            onCmdResult = null;
        }
        else
        {
            Debug.Log( "GameCenter | reportScoreFinished | onCmdResult is null" );
        }

        isWaitingResponse = false;
    }

    public void onRetrieveScoresFailed( string error )
    {
        if ( onCmdResult != null )
        {
            onCmdResult(false, error);
            onCmdResult = null;
        }

        isWaitingResponse = false;
    }

    public void onScoresLoaded( IScore[] scores )
    {
        // The cache is replaced before the loop, so every load discards the previous scores, even
        // on failure.
        blLeaderboardData = new List<GameLeaderboard>();

        // A failed load delivers no array: the cache is left empty and the caller told of the failure.
        for ( int i = 0 ; scores != null && i < scores.Length ; i ++ )
        {
            // Each IScore becomes a GameLeaderboard with userID in both player arguments and the
            // value cast from long to int. The constant 1 is the fifth argument, followed by the
            // score's own leaderboard id and date.
            blLeaderboardData.Add(new GameLeaderboard( scores [i].rank, scores [i].userID, scores [i].userID, (int)scores [i].value, 1, scores[i].leaderboardID, scores [i].date)); 
        }

        if ( onCmdResult != null )
        {
            // Success is judged only by a non-null array, so an empty leaderboard still reports
            // true.
            onCmdResult(scores != null, string.Empty );
            onCmdResult = null;
        }
        else
        {
            Debug.Log( "onCmdResult is null" );
        }

        isWaitingResponse = false;
    }
}
