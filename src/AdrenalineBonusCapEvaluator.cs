/*
 * Returns the incentive's priority while the player's bonus cap is inside the inclusive
 * minLevel..maxLevel range, so 2..4 accepts both 2 and 4; otherwise -1.
 */
using UnityEngine;

public class AdrenalineBonusCapEvaluator : PriorityEvaluator
{
	int minLevel = 0;
	int maxLevel = 0;
	
	public AdrenalineBonusCapEvaluator(int minLevel, int maxLevel)
	{
		this.minLevel = minLevel;
		this.maxLevel = maxLevel;
	}

	public override int Evaluate(Incentive incentive)
	{
		if(PlayerAccount.GameData.BonusCap >= minLevel && PlayerAccount.GameData.BonusCap <= maxLevel)
		{
			return incentive.Priority;
		}
		
		return -1;
	}
}
