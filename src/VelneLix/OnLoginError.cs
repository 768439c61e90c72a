/*
 * An error callback for IVelneLix.Login that carries an error message string.
 */
namespace VelneLix
{
    public delegate void OnLoginError(string error);
}
