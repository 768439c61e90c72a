/*
 * Component with no members or Unity callbacks.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    #region unity
    #endregion
}
