/*
 * Offers the incentive to an authenticated user when the completed-mob lookup returns a
 * non-negative value; otherwise returns -1.
 */
using UnityEngine;

public class MobFinishedEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool logged = false;
		logged = Social.localUser.authenticated;
		if(logged)
		{
			BeldeToRewardData rewardData;
			int ret = BeldeToCompletedMobs.GetNextFinishedAndCompletedAndValidatedMob(out rewardData);
			if(ret >= 0)
				return incentive.Priority;
		}
		
		return -1;
	}
}
