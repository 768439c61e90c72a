/*
 * An error callback for IVelneLix.RetrieveUserInfo that carries a message string.
 */
namespace VelneLix
{
    public delegate void OnRetrieveUserInfoError(string error);
}
