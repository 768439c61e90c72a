/*
 * Offers the incentive when the user is signed in and online, has at least one play, and the
 * current mob's challenge id differs from the last known one.
 */
using UnityEngine;

public class NewMobAvailableEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool logged = false;
		logged = Social.localUser.authenticated;
		// Short-circuit order null-checks StartupInfo and mobCurrent before ChallengeId is read.
		if(logged && Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && StartupInfoManager.StartupInfo != null && StartupInfoManager.StartupInfo.mobCurrent != null && ConfigParams.Instance.PlaysCount > 0 && BeldeToCompletedMobs.GetLastKnownMobId() != StartupInfoManager.StartupInfo.mobCurrent.ChallengeId)
		{
			return incentive.Priority;
		}
		
		return -1;
	}
}
