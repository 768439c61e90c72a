/// <summary>
/// Declares the social-network operations an implementation must supply. For Twitter these are
/// setup with consumer credentials, OAuth login, logout and status posting. For Facebook they are
/// setup, login, token extension, logout, message posting, and user and friend retrieval. Only the
/// two login checks return a value.
/// </summary>
internal interface ISolnolioSocial
{
    void InitTwitter(string consumerKey, string consumerSecret);

    bool IsTwitterLoggedIn();

    void ShowTwitterOauthLoginDialog();

    void LogoutTwitter();

    void PostTwitterStatusUpdate(string status);

    void InitFacebook(string applicationId);

    bool IsLoggedIn();

    void ExtendFacebookAccessToken();

    void LoginFacebook();

    void LogoutFacebook();

    void PostMessage(string msg, string caption, string description, string name, string picture, string link);

    void RetrieveUserInfo();

    void RetrieveUserFriends();
}
