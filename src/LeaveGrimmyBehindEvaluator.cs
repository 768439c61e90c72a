/*
 * Offers the incentive when the reaper killed the avatar, the sprinting timer was 5 or less and
 * the level is 5 or below. Flags are cached once they are found.
 */
using UnityEngine;

public class LeaveGrimmyBehindEvaluator : PriorityEvaluator {

	AvatarFlags flags;
	
	public LeaveGrimmyBehindEvaluator() {
	}
	
	public override int Evaluate(Incentive incentive)
	{
		if(flags == null)
			flags = CharHelper.GetAvatarFlags();

		if(flags!= null && flags.sprintingTimer <= 5 && flags.deathType == AvatarDeathType.KilledByReaper && MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel <= 5)
			return incentive.Priority;
		
		return -1;
	}
}
