/*
 * A success callback for RetrieveFriendsInfo that receives an array of SocialUserFriend entries.
 */
namespace VelneLix
{
    public delegate void OnRetrieveFriendsInfoSuccess(SocialUserFriend[] friends);
}
