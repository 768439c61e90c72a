/*
 * An error callback for IVelneLix.Logout that carries an error message string.
 */
namespace VelneLix
{
    public delegate void OnLogoutError(string error);
}
