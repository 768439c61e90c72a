/*
 * A parameterless success callback passed to IVelneLix.Login together with the error callback.
 */
namespace VelneLix
{
    public delegate void OnLoginSuccess();
}
