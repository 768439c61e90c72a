/*
 * Adapts GooglePlusManager's static events to the IVelneLix callback interface. Each request
 * stores the caller's success and error callbacks in fields, subscribes a private handler pair to
 * the matching success and failure events, then starts the call. The handler that fires first
 * unsubscribes both handlers of its pair and then forwards the result. User-info and friends
 * requests both listen to requestFailedEvent, so a failure while both are pending reaches both
 * error handlers. A new request of the same kind overwrites the stored callbacks.
 */
using UnityEngine;

public class VelneLixAndroid : IVelneLix
{
    private VelneLix.OnLoginSuccess onLoginSuccess = null;
    private VelneLix.OnLoginError onLoginError = null;
    private VelneLix.OnLogoutSuccess onLogoutSuccess = null;
    private VelneLix.OnLogoutError onLogoutError = null;
    private VelneLix.OnRetrieveUserInfoSuccess onRetrieveUserInfoSuccess = null;
    private VelneLix.OnRetrieveUserInfoError onRetrieveUserInfoError = null;
    private VelneLix.OnRetrieveFriendsInfoSuccess onRetrieveFriendsInfoSuccess = null;
    private VelneLix.OnRetrieveFriendsInfoError onRetrieveFriendsInfoError = null;


    public void Login(VelneLix.OnLoginSuccess onSuccess, VelneLix.OnLoginError onError)
    {

        // The callbacks are stored and the handlers subscribed before GooglePlusManager.Login is
        // called, so a result raised during that call already finds them.
        onLoginSuccess = onSuccess;
        onLoginError = onError;
        
        GooglePlusManager.loginDidSucceedEvent += OnLoginSuccess;
        GooglePlusManager.loginDidFailEvent += OnLoginError;
        
        GooglePlusManager.Login();

    }

    public void Logout(VelneLix.OnLogoutSuccess onSuccess, VelneLix.OnLogoutError onError)
    {

        onLogoutSuccess = onSuccess;
        // onLogoutError is stored and reached through OnLogoutError, the same way as login errors.
        onLogoutError = onError;
        
        GooglePlusManager.logoutDidSucceedEvent += OnLogoutSuccess;
        GooglePlusManager.logoutDidFailEvent += OnLogoutError;
        
        GooglePlusManager.Logout();

    }

    /// <summary>
    /// Asks GooglePlusManager directly; this class keeps no session state of its own.
    /// </summary>
    public bool IsLoggedIn()
    {

        return GooglePlusManager.IsLoggedIn();

    }

    public void RetrieveUserInfo(VelneLix.OnRetrieveUserInfoSuccess onSuccess, VelneLix.OnRetrieveUserInfoError onError)
    {

        onRetrieveUserInfoSuccess = onSuccess;
        onRetrieveUserInfoError = onError;
        
        GooglePlusManager.requestUserDataSucceededEvent += OnRetrieveUserInfoSuccess;
        GooglePlusManager.requestFailedEvent += OnRetrieveUserInfoError;
        
        GooglePlusManager.RetrieveUserInfo();

    }

    public void RetrieveFriendsInfo(VelneLix.OnRetrieveFriendsInfoSuccess onSuccess, VelneLix.OnRetrieveFriendsInfoError onError)
    {

        onRetrieveFriendsInfoSuccess = onSuccess;
        onRetrieveFriendsInfoError = onError;
        
        // Friends are requested only during an active session. Otherwise onError gets "Google Plus
        // not logged in" at once and no event is subscribed.
        if (GooglePlusManager.IsLoggedIn())
        {
            GooglePlusManager.requestUserFriendsSucceededEvent += OnRetrieveFriendsInfoSuccess;
            GooglePlusManager.requestFailedEvent += OnRetrieveFriendsInfoError;
            
            GooglePlusManager.RetrieveFriendsInfo();
        }
        else if (onError != null)
        {
            onError("Google Plus not logged in");
        }
        

    }

    /// <summary>
    /// Both events are unsubscribed first, so a later login event, for example a failure after this
    /// success, is not forwarded to the stored callbacks.
    /// </summary>
    private void OnLoginSuccess()
    {

        GooglePlusManager.loginDidSucceedEvent -= OnLoginSuccess;
        GooglePlusManager.loginDidFailEvent -= OnLoginError;

        if (onLoginSuccess != null)
        {
            onLoginSuccess();
        }

    }

    /// <summary>
    /// Detaches the same pair as OnLoginSuccess, so only one login outcome is forwarded per
    /// subscription.
    /// </summary>
    private void OnLoginError(string error)
    {
        GooglePlusManager.loginDidSucceedEvent -= OnLoginSuccess;
        GooglePlusManager.loginDidFailEvent -= OnLoginError;

        if (onLoginError != null)
        {
            onLoginError(error);
        }
    }

    private void OnLogoutSuccess()
    {

        GooglePlusManager.logoutDidSucceedEvent -= OnLogoutSuccess;
        GooglePlusManager.logoutDidFailEvent -= OnLogoutError;

        if (onLogoutSuccess != null)
        {
            onLogoutSuccess();
        }

    }

    private void OnLogoutError(string error)
    {
        GooglePlusManager.logoutDidSucceedEvent -= OnLogoutSuccess;
        GooglePlusManager.logoutDidFailEvent -= OnLogoutError;

        if (onLogoutError != null)
        {
            onLogoutError(error);
        }
    }

    /// <summary>
    /// Removes only this request's handler from requestFailedEvent; a pending friends request keeps
    /// its own subscription.
    /// </summary>
    private void OnRetrieveUserInfoSuccess(SocialUserData userData)
    {
        GooglePlusManager.requestUserDataSucceededEvent -= OnRetrieveUserInfoSuccess;
        GooglePlusManager.requestFailedEvent -= OnRetrieveUserInfoError;
        
        if (onRetrieveUserInfoSuccess != null)
        {
            onRetrieveUserInfoSuccess(userData);
        }
    }

    /// <summary>
    /// Fires on any requestFailedEvent while subscribed, including one raised for a friends
    /// request.
    /// </summary>
    private void OnRetrieveUserInfoError(string error)
    {

        GooglePlusManager.requestUserDataSucceededEvent -= OnRetrieveUserInfoSuccess;
        GooglePlusManager.requestFailedEvent -= OnRetrieveUserInfoError;

        if (onRetrieveUserInfoError != null)
        {
            onRetrieveUserInfoError(error);
        }
    }

    /// <summary>
    /// The friends array is forwarded unchanged.
    /// </summary>
    private void OnRetrieveFriendsInfoSuccess(SocialUserFriend[] friends)
    {

        GooglePlusManager.requestUserFriendsSucceededEvent -= OnRetrieveFriendsInfoSuccess;
        GooglePlusManager.requestFailedEvent -= OnRetrieveFriendsInfoError;

        if (onRetrieveFriendsInfoSuccess != null)
        {
            onRetrieveFriendsInfoSuccess(friends);
        }
    }

    /// <summary>
    /// Because requestFailedEvent is shared, a failure raised for a pending user-info request also
    /// lands here.
    /// </summary>
    private void OnRetrieveFriendsInfoError(string error)
    {
        GooglePlusManager.requestUserFriendsSucceededEvent -= OnRetrieveFriendsInfoSuccess;
        GooglePlusManager.requestFailedEvent -= OnRetrieveFriendsInfoError;

        if (onRetrieveFriendsInfoError != null)
        {
            onRetrieveFriendsInfoError(error);
        }
    }
}
