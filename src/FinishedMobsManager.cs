/*
 * Runs while BeldeToManager exists. Each frame it asks BeldeToCompletedMobs to check finished mobs
 * against the server, then tries to show the MobFinished popup until it has been shown once. The
 * popup needs a social login, a mob number of zero or more, the main-menu state and no open popup.
 */
using UnityEngine;

public class FinishedMobsManager : MonoBehaviour
{
    private bool finishedMobsShown;

    #region unity
    public void Update()
    {
        if (BeldeToManager.Instance == null)
            return;

        UpdateFinishedMobs();

        if (!finishedMobsShown)
        {
            TryToShowFinishedMobs();
        }
    }
    #endregion
    #region private
    private void TryToShowFinishedMobs()
    {
        bool isSocialLoggedIn = SocialUtils.IsSocialLoggedIn();

        if (isSocialLoggedIn)
        {
            BeldeToRewardData mob;
            int mobNo = BeldeToCompletedMobs.GetNextFinishedAndCompletedAndValidatedMob(out mob);

            if (mobNo >= 0 && 
                GUI3DManager.Instance.TransitionManager.CurrentState == Loader.GetMainMenuLevelName() &&
                GUI3DPopupManager.Instance.CurrentPopup == null)
            {
                GUI3DPopupManager.Instance.ShowPopup("MobFinished");
                // Set once and never cleared in this class, so each instance shows the popup at
                // most once.
                finishedMobsShown = true;
            }
        }
    }

    private void UpdateFinishedMobs()
    {
        BeldeToCompletedMobs.CheckFinishedMobsAgainstServer();
    }
    #endregion
}
