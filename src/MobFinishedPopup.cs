using UnityEngine;

/// <summary>
/// The "MobFinished" popup (FinishedMobsManager opens it): the prize of a finished mob the player won, which the server
/// validated (BeldeToCompletedMobs). As it opens, the prize is credited, as its reward type says, and the mob is done with,
/// so neither happens again.
/// </summary>
public class MobFinishedPopup : MonoBehaviour
{
	public RewardGUI Reward;

	void OnEnable()
	{
		BeldeToRewardData reward;
		int challengeId = BeldeToCompletedMobs.GetNextFinishedAndCompletedAndValidatedMob(out reward);
		if (challengeId < 0)
		{
			return;
		}
		Reward.ShowMobReward(reward);
		switch (reward.RewardType)
		{
		case BeldeToRewardType.BUCKS:
			PlayerAccount.GameData.PlayerHardCash += reward.RewardItemCount;
			break;
		case BeldeToRewardType.SKULLIES:
			PlayerAccount.GameData.PlayerSoftCash += reward.RewardItemCount;
			break;
		default:
			int itemId;
			if (int.TryParse(reward.RewardItemId, out itemId))
			{
				MonoBehaviorSingletonCreate<Shop>.Instance.AddItemToInventory(itemId, reward.RewardItemCount, true);
			}
			break;
		}
		// Saves the game data with the prize.
		BeldeToCompletedMobs.RemoveCompletedMob(challengeId);
	}
}
