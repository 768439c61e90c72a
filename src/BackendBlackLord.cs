/*
 * Player backend that authenticates nothing. AuthenticatePlayer reports success at once and
 * ignores the info array and the logout callback. A player counts as authenticated whenever the
 * network is reachable, and the name comes from GamePlayer.PlayerName. isWaitingResponse is set
 * false on creation and never changed.
 */
using UnityEngine;

public class BackendBlackLord : BackendBase
{
    private static BackendBlackLord Instance;
    private bool isWaitingResponse;

    public static BackendBlackLord GetInstance()
    {
        if (Instance == null) 
        {
            Instance = new BackendBlackLord();
            Instance.isWaitingResponse = false;
        }

        return Instance;
    }

    public bool IsServiceAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void AuthenticatePlayer(string[] info , SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut)
    {
        if (onCmdResult == null)
        {
            Debug.LogError("AuthenticatePlayer should specifies a onCmdResult not null.");
        }

        onCmdResult(true, string.Empty);

        return;
    }

    public void Logout()
    {
        return;
    }

    /// <summary>
    /// This tracks reachability, so it can turn false while offline and true again without a new
    /// login.
    /// </summary>
    public bool IsPlayerAuthenticated()
    {
        return IsServiceAvailable();
    }

    public string GetPlayerName()
    {
        return GamePlayer.PlayerName;
    }

    public bool IsWaitingResponse()
    {
        return isWaitingResponse;
    }
}
