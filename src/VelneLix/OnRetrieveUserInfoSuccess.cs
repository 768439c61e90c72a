/*
 * A success callback for RetrieveUserInfo that receives one SocialUserData value.
 */
namespace VelneLix
{
    public delegate void OnRetrieveUserInfoSuccess(SocialUserData userData);
}
