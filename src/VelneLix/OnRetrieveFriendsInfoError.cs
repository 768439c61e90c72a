/*
 * An error callback for IVelneLix.RetrieveFriendsInfo that carries a message string.
 */
namespace VelneLix
{
    public delegate void OnRetrieveFriendsInfoError(string error);
}
