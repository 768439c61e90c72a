/*
 * Achievement backend over Unity's Social API. Each request stores the caller's callback, sets
 * isWaitingResponse and starts an asynchronous Social call. The matching handler invokes the
 * stored callback once, nulls it so a repeated reply is not delivered twice, and clears the flag.
 * Only one callback of each kind is kept, so a second unlock started before the first reply
 * replaces the first callback.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;


public class BackendAchievementsGameCenter : BackendAchievementsBase
{
	public static BackendAchievementsGameCenter Instance;	
	private bool isWaitingResponse;

	public static BackendAchievementsGameCenter GetInstance()
	{
		if (Instance == null) 
		{
		    Instance = new BackendAchievementsGameCenter();
			Instance.isWaitingResponse = false;
		}
		
		return Instance;
	}
	
	public bool IsServiceAvailable()
	{
		// A reachable device with no active social platform still counts as unavailable.
		return ( Application.internetReachability != NetworkReachability.NotReachable) && (Social.Active != null) ;
	}
	
	public bool IsWaitingResponse()
	{
		return isWaitingResponse;
	}

    /// <summary>
    /// Pending command callback, shared by unlock and by the report and reset handlers.
    /// </summary>
    private SolnoLioCommandResult onCmdResult;

    public void LoadAchievements ( SolnoLioLoadAchievementsResult onLoadAchievementRes )
    {
        this.onLoadAchievementRes = onLoadAchievementRes;

        isWaitingResponse = true;
        Social.LoadAchievements(onAchievementsLoaded);
    }

    private SolnoLioLoadAchievementsResult onLoadAchievementRes;

    public void UnlockAchievement( string id, SolnoLioCommandResult onCmdResult )
	{
        this.onCmdResult = onCmdResult;

        isWaitingResponse = true;
        // Unlocking is a progress report of 100 percent, and its reply arrives in
        // onUnlockAchievement.
        Social.ReportProgress(id, 100.0, onUnlockAchievement);
	}

    public void ResetAchievements()
    {

    }

    public void ShowDashboard()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// Forwards the platform's success flag as is.
    /// </summary>
    public void onUnlockAchievement( bool res )
    {
        if ( onCmdResult != null )
        {
            onCmdResult(res, "Error unlocking achievement");
            onCmdResult = null;
        }
            
        isWaitingResponse = false;
    }

    public void onReportAchievementFailed( string error )
    {
        if ( onCmdResult != null )
        {
            onCmdResult(false, error);
            onCmdResult = null;
        }

        isWaitingResponse = false;
    }

    /// <summary>
    /// The achievement id passed in is not forwarded; the caller only learns of success.
    /// </summary>
    public void onReportAchievementFinished( string ach )
    {
        if ( onCmdResult != null )
        {
            onCmdResult(true, string.Empty);
            onCmdResult = null;
        }

        isWaitingResponse = false;
    }

    public void onLoadAchievementsFailed( string error )
    {
        if ( onLoadAchievementRes != null )
        {
            // The platform's error text is replaced by a fixed message.
            onLoadAchievementRes ( false, "Load achievements GameCenter command failed", null );
            onLoadAchievementRes = null;
        }
            
        isWaitingResponse = false;
    }

    /// <summary>
    /// Each IAchievement becomes a GameAchievement, with percentCompleted narrowed from double to
    /// float.
    /// </summary>
    public void onAchievementsLoaded( IAchievement[] achievements )
    {
        List<GameAchievement> res = new List<GameAchievement> ();

        // An empty array yields an empty list and still reports success.
        for ( int i = 0 ; i < achievements.Length ; i ++ )
        {
            res.Add(new GameAchievement( achievements [i].id , achievements [i].hidden, achievements [i].completed, achievements [i].lastReportedDate, (float)achievements [i].percentCompleted  ));

Debug.Log( string.Format("achievements id: {0} per: {1} completed: {2}", achievements [i].id, achievements [i].percentCompleted, achievements [i].completed ) ); 
        }

        if ( onLoadAchievementRes != null )
        {
            onLoadAchievementRes ( true, string.Empty, res );
            onLoadAchievementRes = null;
        }
            
        isWaitingResponse = false;
    }

    /// <summary>
    /// Reset replies use onCmdResult too, so they answer whichever command callback is pending.
    /// </summary>
    public void onResetAchievementsFailed(string error)
    {
        if ( onCmdResult != null )
        {
            onCmdResult( false, error );
            onCmdResult = null;
        }

        isWaitingResponse = false;
    }

    public void onResetAchievementsFinished()
    {
        if ( onCmdResult != null )
        {
            onCmdResult( true, string.Empty );
            onCmdResult = null;
        }

        isWaitingResponse = false;
    }
}
