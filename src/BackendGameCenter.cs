/*
 * Player backend over the Social local user. AuthenticatePlayer stores the result and logout
 * callbacks, sets isWaitingResponse and starts Social.localUser.Authenticate.
 * onPlayerAuthenticated or onPlayerFailedToAuthenticate then calls the result callback and clears
 * the flag. The callbacks are kept after use, so onPlayerLoggedOut or a repeated authentication
 * reply reaches them again. Logout does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackendGameCenter : BackendBase
{
    public static BackendGameCenter Instance;  
    private bool isWaitingResponse;

    public static BackendGameCenter GetInstance()
    {
        if (Instance == null) 
        {
            Instance = new BackendGameCenter();
            Instance.isWaitingResponse = false;
        }

        return Instance;
    }

    public bool IsServiceAvailable()
    {
        return ( Application.internetReachability != NetworkReachability.NotReachable) && (Social.Active != null) ;
    }

    private SolnoLioCommandResult onCmdAuthResult, onCmdAuthLogOut;

    public void AuthenticatePlayer(string[] info, SolnoLioCommandResult onCmdResult, SolnoLioCommandResult onCmdLogOut )
    {
        this.onCmdAuthResult = onCmdResult;
        this.onCmdAuthLogOut = onCmdLogOut;

        isWaitingResponse = true;

        Debug.Log("GameCenterBinding.authenticateLocalPlayer (Init)");

        Social.localUser.Authenticate(onPlayerAuthenticated);
    }

    public void Logout()
    {
    }

    public bool IsPlayerAuthenticated()
    {
        // This is read straight from the local user, so it reflects the platform state even while
        // a request is pending.
        return Social.localUser.authenticated;
    }

    public string GetPlayerName()
    {
       return Social.localUser.userName;
    }

    public bool IsWaitingResponse()
    {
        return isWaitingResponse;
    }

    /// <summary>
    /// The player list is not stored; this handler only clears the waiting flag.
    /// </summary>
    public void onPlayerDataLoaded( List<GameCenterPlayer> players )
    {
        for ( int i = 0 ; i < players.Count ; i ++ )
        {
        }

        isWaitingResponse = false;
    }

    public void onPlayerAuthenticated( bool res  )
    {
        if ( onCmdAuthResult != null )
        {
            onCmdAuthResult( res, string.Empty );
        }            

        isWaitingResponse = false;
    }

    public void onPlayerFailedToAuthenticate( string error )
    {
        if ( onCmdAuthResult != null )
        {
            onCmdAuthResult( false, error );
        }            

        isWaitingResponse = false;
    }

    public void onPlayerLoggedOut()
    {
        if ( onCmdAuthLogOut != null )
        {
            // A logout is reported to the stored logout callback as a failure with the text
            // Timeout.
            onCmdAuthLogOut(false, "Timeout");
        }            

        isWaitingResponse = false;
    }
}
