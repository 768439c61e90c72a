/// <summary>
/// The static Evaluate checks social login, at least one play and a pending match awaiting a reply.
/// The instance version also requires that the popup has never been shown.
/// </summary>
public class VersusPendingMatchAvailableEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		if(Evaluate() && !VersusPendingMatchAvailablePopup.shownAtLeastOnce)
		{
			return incentive.Priority;
		}
		
		return -1;
	}
	
	public static bool Evaluate()
	{
		if(SocialUtils.IsSocialLoggedIn() && ConfigParams.Instance.PlaysCount > 0 && VersusMatchListDataCache.GetMatchesList().IsThereAnyPendingMatchToReply())
		{
			return true;
		}
		
		return false;
	}
}
