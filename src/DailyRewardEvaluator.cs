/*
 * Offers the incentive only to an authenticated local user whose reward manager has recorded at
 * least one consecutive day; otherwise returns -1.
 */
using UnityEngine;

public class DailyRewardEvaluator : PriorityEvaluator
{
	private DailyRewardMgr dr;
	
	public DailyRewardEvaluator(DailyRewardMgr dr)
	{
		this.dr = dr;
	}

	public override int Evaluate(Incentive incentive)
	{
		if (!Social.localUser.authenticated)
			return -1;

		int consecutiveDays = dr.ConsecutiveDays; 
		bool show = consecutiveDays > 0;

		return show ? incentive.Priority : -1;
	}
}
