/*
 * Achievement backend whose calls finish at once. A lazily created shared instance counts as
 * available whenever the device has any network reachability. Load and unlock report success
 * through the caller's callback before returning, and the waiting flag is never set, so
 * IsWaitingResponse stays false.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackendAchievementsBlackLord : BackendAchievementsBase
{
    private static BackendAchievementsBlackLord Instance;
    private Dictionary<string, GameAchievement> blAchievements;
    private bool isWaitingResponse;

    public static BackendAchievementsBlackLord GetInstance()
    {
        if (Instance == null) 
        {
            Instance = new BackendAchievementsBlackLord();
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

    public void LoadAchievements(SolnoLioLoadAchievementsResult onLoadAchievementRes)
    {
        // Success comes with a null list, so callers must accept null rather than an empty list.
        onLoadAchievementRes ( true, string.Empty, null );
    }

    public void UnlockAchievement(string id, SolnoLioCommandResult onCmdResult)
    {
        onCmdResult(true, string.Empty);
    }

    public void ResetAchievements()
    {
    }

    public void ShowDashboard()
    {
        Debug.Log("Not default dashboard for achievements in BlackLord yet");
    }
}
