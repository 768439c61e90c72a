/*
 * Component whose only callback, OnEnable, is empty.
 */
using UnityEngine;

public class DisableLeaderboardButtonPanel : MonoBehaviour
{
    #region unity

    void OnEnable()
    {
    }

    #endregion
}
