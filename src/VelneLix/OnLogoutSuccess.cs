/*
 * A parameterless success callback passed to IVelneLix.Logout together with its error callback.
 */
namespace VelneLix
{
    public delegate void OnLogoutSuccess();
}
