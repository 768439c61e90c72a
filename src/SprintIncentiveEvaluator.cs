/*
 * Offers the incentive when the avatar flags are present, the sprinting timer is exactly 0 and the
 * level is 5 or below.
 */
using UnityEngine;

public class SprintIncentiveEvaluator : PriorityEvaluator
{
	AvatarFlags flags;
	
	public SprintIncentiveEvaluator() {
	}
	
	public override int Evaluate(Incentive incentive)
	{
		if(flags == null)
			flags = CharHelper.GetAvatarFlags();

		if(flags && flags.sprintingTimer == 0 && MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel <= 5)
			return incentive.Priority;
		
		return -1;
	}
}
