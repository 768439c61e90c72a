using UnityEngine;

/// <summary>
/// The bonus reward given on reaching each level (bonusRewards, one entry per rewarded level).
/// Item rewards name their shop item in ItemId; UnlockDiffLevel opens a difficulty (see
/// LevelUpManager.UnlockedLevel).
/// </summary>
public class RewardsManager : MonoBehaviorSingleton<RewardsManager>
{
	public enum RewardType
	{
		None,
		Bucks,
		Skullies,
		ShopItem,
		Shield,
		SafetySpring,
		Clover,
		Scarf,
		EarlyStart,
		NOT_USED_Resurrect,
		ResurrectReward32,
		ResurrectReward64,
		ResurrectReward128,
		UnlockDiffLevel
	}

	[System.Serializable]
	public class Reward
	{
		public int Level;
		public RewardType Type;
		public int ItemId;
		public int Count;
		public DifficultyType Difficulty;
	}

	public Reward[] bonusRewards = new Reward[0];

	/// <summary>
	/// The reward for reaching the level, or null when the level has none.
	/// </summary>
	public Reward GetBonusReward(int level)
	{
		foreach (Reward reward in bonusRewards)
		{
			if (reward.Level == level)
			{
				return reward;
			}
		}
		return null;
	}

	/// <summary>
	/// Credits the reward: cash to the wallet, items to the inventory.
	/// </summary>
	public void GiveReward(Reward reward)
	{
		if (reward == null)
		{
			return;
		}
		switch (reward.Type)
		{
			case RewardType.Bucks:
				PlayerAccount.GameData.PlayerHardCash += reward.Count;
				break;
			case RewardType.Skullies:
				PlayerAccount.GameData.PlayerSoftCash += reward.Count;
				break;
			case RewardType.ShopItem:
			case RewardType.Shield:
			case RewardType.SafetySpring:
			case RewardType.Clover:
			case RewardType.Scarf:
			case RewardType.EarlyStart:
				MonoBehaviorSingletonCreate<Shop>.Instance.AddItemToInventory(reward.ItemId, reward.Count, true);
				break;
		}
	}
}
