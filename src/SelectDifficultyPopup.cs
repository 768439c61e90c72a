/*
 * Fills a popup hint about the next difficulty unlock. It clears the text, number and star, then
 * scans reward levels above the player's current level for the first bonus reward that unlocks a
 * difficulty, and shows that reward's localized message and level number.
 */
using UnityEngine;

public class SelectDifficultyPopup : MonoBehaviour
{
    public GUI3DText LevelUnlockText;
    public GUI3DText LevelNum;
    public GUI3DObject LevelStar;

    private void OnEnable()
    {
        if (LevelUnlockText != null)
        {
            LevelUnlockText.Text = string.Empty;
        }
        if (LevelNum != null)
        {
            LevelNum.Text = string.Empty;
        }
        if (LevelStar != null)
        {
            LevelStar.SetVisible(false);
        }
        int currentLevel = MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel;
        // Scans up to level 49; e.g. at level 12, levels 13 to 49 are checked and the first match
        // wins. With no match, the fields stay cleared.
        for (int i = currentLevel + 1; i < 50; i++)
        {
            RewardsManager.Reward bonusReward = MonoBehaviorSingleton<RewardsManager>.Instance.GetBonusReward(i);
            if ((bonusReward != null) && (bonusReward.Type == RewardsManager.RewardType.UnlockDiffLevel))
            {
                // Any difficulty without a case leaves the text empty but still shows the star and
                // the number.
                switch (bonusReward.Difficulty)
                {
                    case DifficultyType.Normal:
                        LevelUnlockText.Text = GUI3DLocalization.Instance.GetText("Popups", "NormalLevelUnlock", "!BAD_TEXT!");
                        break;

                    case DifficultyType.Hard:
                        LevelUnlockText.Text = GUI3DLocalization.Instance.GetText("Popups", "HardLevelUnlock", "!BAD_TEXT!");
                        break;

                    case DifficultyType.Nightmare:
                        LevelUnlockText.Text = GUI3DLocalization.Instance.GetText("Popups", "NightmareLevelUnlock", "!BAD_TEXT!");
                        break;
                }
                if (LevelStar != null)
                {
                    LevelStar.SetVisible(true);
                }
                LevelNum.Number = i;
                return;
            }
        }
    }
}
