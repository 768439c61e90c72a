/*
 * Copies a claim-prize reply, already parsed into a Hashtable, into flags and reward fields. A
 * missing key falls back to a default: false for each flag, -1 cast to the reward type, an empty
 * string for the item id, and 0 for the count.
 */
using System.Collections;

public class BeldeToClaimPrize
{
	public bool ChallengeIsValid;

	public bool ChallengeIsFinished;

	public bool CanClaimPrize;

	public BeldeToRewardType RewardType;

	public string RewardItemId;

	public int RewardItemCount;

	public BeldeToClaimPrize(Hashtable ht)
	{
		ChallengeIsValid = MiniJSONUtils.GetBool(ht, "validChallengeId", false);
		ChallengeIsFinished = MiniJSONUtils.GetBool(ht, "challengeIsFinished", false);
		CanClaimPrize = MiniJSONUtils.GetBool(ht, "canClaimPrize", false);
		RewardType = (BeldeToRewardType)MiniJSONUtils.GetInt32(ht, "rewardType", -1);
		RewardItemId = MiniJSONUtils.GetString(ht, "rewardItemId", string.Empty);
		RewardItemCount = MiniJSONUtils.GetInt32(ht, "rewardItemCount", 0);
	}
}
