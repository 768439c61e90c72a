/*
 * Offers the incentive when internet is reachable, the session count has reached the configured
 * threshold, and either cloud use is off or the local user is not authenticated.
 */
using UnityEngine;

public class EnableCloudEvaluator : PriorityEvaluator
{
	int SessionsCount = 5;

	public EnableCloudEvaluator(int sessionsCount)
	{
		SessionsCount = sessionsCount;
	}

	public override int Evaluate(Incentive incentive)
	{
		if (Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && ConfigParams.Instance.sessionsCount >= SessionsCount)
		{
			if (!ConfigParams.Instance.useCloud || !Social.localUser.authenticated)
				return incentive.Priority;
		}
		
		return -1;
	}
}
