using UnityEngine;

/// <summary>
/// The player's level (GameData.Level, from 0): every completed mission gives one XP, and
/// xpPerLevel XP make a level. Reaching a level credits its bonus reward and sends LevelUpEvent.
/// The difficulties open with the UnlockDiffLevel rewards of the levels reached.
/// </summary>
public class LevelUpManager : MonoBehaviorSingleton<LevelUpManager>
{
	public int xpPerLevel = 3;

	public int CurrentLevel
	{
		get { return PlayerAccount.GameData.Level; }
	}

	/// <summary>
	/// The highest difficulty unlocked by the rewards of the levels up to the current one; Easy
	/// is always open.
	/// </summary>
	public DifficultyType UnlockedLevel
	{
		get
		{
			DifficultyType unlocked = DifficultyType.Easy;
			for (int level = GameData.FIRST_LEVEL; level <= CurrentLevel; level++)
			{
				RewardsManager.Reward reward = MonoBehaviorSingleton<RewardsManager>.Instance.GetBonusReward(level);
				if (reward != null && reward.Type == RewardsManager.RewardType.UnlockDiffLevel && reward.Difficulty > unlocked)
				{
					unlocked = reward.Difficulty;
				}
			}
			return unlocked;
		}
	}

	public void AddXP(int xp)
	{
		GameData gd = PlayerAccount.GameData;
		gd.CurrentXP += xp;
		while (gd.CurrentXP >= xpPerLevel && gd.Level < GameData.MAX_LEVEL)
		{
			gd.CurrentXP -= xpPerLevel;
			gd.Level++;
			MonoBehaviorSingleton<RewardsManager>.Instance.GiveReward(MonoBehaviorSingleton<RewardsManager>.Instance.GetBonusReward(gd.Level));
			if (MonoBehaviorSingleton<SoundManager>.IsAvailable() && MonoBehaviorSingleton<SoundManager>.Instance.IsSoundListActive("SoundListInGame"))
			{
				MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdInGame>(SndIdInGame.SND_LEVEL_UP);
			}
			GameEventDispatcher.Dispatch(this, new LevelUpEvent(gd.Level));
		}
	}
}
