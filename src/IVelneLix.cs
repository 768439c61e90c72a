/// <summary>
/// Declares login, logout, login-state, user and friend retrieval. Every member except IsLoggedIn
/// takes one success and one error delegate from VelneLix and returns void.
/// </summary>
internal interface IVelneLix
{
    void Login(VelneLix.OnLoginSuccess onSuccess, VelneLix.OnLoginError onError);

    void Logout(VelneLix.OnLogoutSuccess onSuccess, VelneLix.OnLogoutError onError);

    bool IsLoggedIn();

    void RetrieveUserInfo(VelneLix.OnRetrieveUserInfoSuccess onSuccess, VelneLix.OnRetrieveUserInfoError onError);

    void RetrieveFriendsInfo(VelneLix.OnRetrieveFriendsInfoSuccess onSuccess, VelneLix.OnRetrieveFriendsInfoError onError);
}
