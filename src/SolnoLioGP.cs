/*
 * Wraps an IVelneLix login backend, created as VelneLixAndroid, in a persistent singleton that
 * checks network reachability before every request. Backend results first pass through this
 * class's private handlers and are then forwarded to the caller. Login success sets the "LoginGP"
 * preference so the next Initialize logs in automatically; login error and logout success clear
 * it. A successful user-info fetch copies the profile into GamePlayer, saves it and sets
 * "SocialUserDataAvailable", which makes Initialize reload it later. Score syncing copies the
 * player's leaderboard score into the local highscore and raises scoreSyncSucceededEvent.
 */
using System;
using UnityEngine;

public class SolnoLioGP : MonoBehaviorSingleton<SolnoLioGP>
{
    /// <summary>
    /// Profile from the last successful user-info fetch, or loaded from storage at startup; null
    /// when no profile has been saved.
    /// </summary>
    private SocialUserData userData = null;
    private string gpId;
    public SocialUserData UserData { get { return userData; } }
    public string GooglePlusId { get { return gpId; } }

    /// <summary>
    /// Backend that every request goes through; each public method checks it for null and reports
    /// "API not available..." when it is missing.
    /// </summary>
    private IVelneLix solnolioGP = null;

    private VelneLix.OnRetrieveUserInfoSuccess onRetrieveUserInfo = null;

    /// <summary>
    /// Only the latest caller's callbacks are kept, so a second request made before the first
    /// completes replaces them.
    /// </summary>
    private VelneLix.OnLoginSuccess onLoginSuccess = null;
    private VelneLix.OnLoginError onLoginError = null;
    private VelneLix.OnLogoutSuccess onLogoutSuccess = null;

    /// <summary>
    /// Mirrors the stored "LoginGP" flag: set on login success, cleared on login error.
    /// </summary>
    private bool tryToLogin = false;

    public static event Action scoreSyncSucceededEvent;
    public static event Action loginSucceded;

	#region Standard Unity Methods

	/// <summary>
	/// Runs when the singleton is set up. The saved profile is loaded before the backend is
	/// created. Auto-login happens only if a previous login succeeded (LoginGP is nonzero) and the
	/// network is reachable.
	/// </summary>
	protected override void Initialize ()
	{
		DontDestroyOnLoad (this);
		
		if (PlayerPrefs.GetInt ("SocialUserDataAvailable", 0) == 1) {
			Debug.Log ("SolnoLioGP.Load Facebook UserData");
			userData = new SocialUserData ();
			userData.Load ();
		} else {
			Debug.Log ("SolnoLioGP. Cannot find SocialUserDataAvailable");
			userData = null;
		}
		
		solnolioGP = new VelneLixAndroid();
		if (solnolioGP != null) {
			// Any nonzero stored value counts as true, so 0 covers both a user who never logged in
			// and one whose last attempt failed or who logged out.
			tryToLogin = !(PlayerPrefsWrapper.GetInt ("LoginGP", 0) == 0);
			
			if (tryToLogin && Application.internetReachability != NetworkReachability.NotReachable) {
				if (!IsLoggedIn ()) {
					// Auto-login routes success through OnLoginSuccess, which syncs the score and
					// raises loginSucceded.
					solnolioGP.Login (OnLoginSuccess, null);
				} else if (PlayerPrefs.GetInt ("SocialUserDataAvailable", 0) == 1) {
					SynchronizeFacebookScore ();
				}
			}
			// gpId starts from GamePlayer.FacebookPlayerId and is replaced by the fetched id in
			// OnRetrieveUserInfoSuccess.
			gpId = GamePlayer.FacebookPlayerId;
		}
	}
	#endregion
	
	#region Public Methods
	/// <summary>
	/// Reachability is checked first, then the backend. Either failure is reported at once through
	/// onError with a fixed message; if onError is null, nothing is reported.
	/// </summary>
	public void Login (VelneLix.OnLoginSuccess onSuccess, VelneLix.OnLoginError onError)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (solnolioGP != null)
            {
                onLoginSuccess = onSuccess;
                onLoginError = onError;
                
                // The private handlers are passed instead of the caller's callbacks, so that
                // LoginGP is updated before the result is forwarded.
                solnolioGP.Login(OnLoginSuccess, OnLoginError);
            }
            else if (onError != null)
            {
                onError("API not available...");
            }
        }
        else if (onError != null)
        {
            onError("No internet connection...");
        }
    }
    
    public void Logout(VelneLix.OnLogoutSuccess onSuccess, VelneLix.OnLogoutError onError)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (solnolioGP != null)
            {
                onLogoutSuccess = onSuccess;

                // Only success is wrapped. The error callback goes to the backend unchanged, so a
                // failed logout leaves LoginGP as it was.
                solnolioGP.Logout(OnLogoutSuccess, onError);
            }
            else if (onError != null)
            {
                onError("API not available...");
            }
        }
        else if (onError != null)
        {
            onError("No internet connection...");
        }
    }
    
    /// <summary>
    /// Returns false when offline even if the backend still holds a session, so callers treat no
    /// network as logged out.
    /// </summary>
    public bool IsLoggedIn()
    {
        if (solnolioGP != null && Application.internetReachability != NetworkReachability.NotReachable)
        {
            return solnolioGP.IsLoggedIn();
        }

        return false;
    }

    public void RetrieveUserInfo(VelneLix.OnRetrieveUserInfoSuccess onSuccess, VelneLix.OnRetrieveUserInfoError onError)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (solnolioGP != null)
            {
                onRetrieveUserInfo = onSuccess;

                // Success is wrapped so that GamePlayer and storage are updated; errors go
                // straight to the caller.
                solnolioGP.RetrieveUserInfo(OnRetrieveUserInfoSuccess, onError);
            }
            else if (onError != null)
            {
                onError("API not available...");
            }
        }
        else if (onError != null)
        {
            onError("No internet connection...");
        }
    }

    public void RetrieveFriendsInfo(VelneLix.OnRetrieveFriendsInfoSuccess onSuccess, VelneLix.OnRetrieveFriendsInfoError onError)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (solnolioGP != null)
            {
                // Friend results pass straight through, and nothing in this class changes.
                solnolioGP.RetrieveFriendsInfo(onSuccess, onError);
            }
            else if (onError != null)
            {
                onError("API not available...");
            }
        }
        else if (onError != null)
        {
            onError("No internet connection...");
        }
    }
	#endregion

    #region Callbacks
    /// <summary>
    /// The score sync starts before the caller's callback runs, and its result comes back through
    /// OnPlayerScoreLoaded. LoginGP is set to 1 afterwards, so the next Initialize tries to log in.
    /// </summary>
    private void OnLoginSuccess()
    {
        if (PlayerPrefs.GetInt("SocialUserDataAvailable", 0) == 1)
        {
            SynchronizeFacebookScore();
        }

        if (onLoginSuccess != null)
        {
            onLoginSuccess();
        }
        tryToLogin = true;        
        PlayerPrefsWrapper.SetInt("LoginGP", 1);
        if (loginSucceded != null)
            loginSucceded();
    }

    private void OnLoginError(string error)
    {
        // Clearing the flag stops Initialize from trying auto-login on the next start.
        PlayerPrefsWrapper.SetInt("LoginGP", 0);            
        tryToLogin = false;

        if (onLoginError != null)
        {
            onLoginError(error);
        }
    }

    private void OnLogoutSuccess()
    {
        PlayerPrefsWrapper.SetInt("LoginGP", 0);

        if (onLogoutSuccess != null)
        {
            onLogoutSuccess();
        }
    }

    private void OnRetrieveUserInfoSuccess(SocialUserData data)
    {
        gpId = data.Id;

        // Gender is lowercased before the comparison, so "Male" and "MALE" both give true.
        SolnoLioPlayerInfoManager.Instance.AddPlayerInfo(data.Id, SystemInfo.deviceUniqueIdentifier, data.Name, data.Username, data.Gender.ToLower() == "male", data.Birthday, data.Email, data.Location, data.LocationId);

		GamePlayer.PlayerId = gpId;
		// Prefers the username as display name; an empty or null username falls back to the full
		// name.
		if(data.Username != string.Empty && data.Username != null)
		{
			GamePlayer.PlayerName = data.Username;
		}
		else
		{
			GamePlayer.PlayerName = data.Name;		
		}
		GamePlayer.FacebookPlayerId = gpId;
        GamePlayer.PlayerPicture = data.Picture;

		
		// Runs after FacebookPlayerId has been set to the fetched id, so the leaderboard lookup
		// uses the new profile.
		SynchronizeFacebookScore();
		
		userData = data;
		userData.Save();
		// Set only after Save, so the flag always marks a stored profile that Initialize can load.
		PlayerPrefs.SetInt("SocialUserDataAvailable", 1);
		
		if (onRetrieveUserInfo != null)
		{
			onRetrieveUserInfo(userData);
		}
		
		PlaynomicsManager.SendUserInfo(userData);
    }

    private void SynchronizeFacebookScore()
	{
		LeaderboardManager.Instance.GetScoreById(GamePlayer.FacebookPlayerId, "score", OnPlayerScoreLoaded);
	}
	
	/// <summary>
	/// A failed lookup leaves the highscore untouched and raises no event. On success the
	/// leaderboard value overwrites the local highscore, even when it is lower.
	/// </summary>
	private void OnPlayerScoreLoaded (bool finishOk, int score)
	{
		if (finishOk) {
			GameDataBase<GameData>.Instance.Highscore = score;
			if (scoreSyncSucceededEvent != null)
				scoreSyncSucceededEvent ();
		}
	}
	#endregion
}
