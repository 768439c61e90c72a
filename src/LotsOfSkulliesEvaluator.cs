/*
 * Offers the incentive only before it has been viewed. The player must hold at least count of hard
 * or soft cash, as hardCash selects, and the shop must report something buyable with that
 * currency.
 */
using UnityEngine;

public class LotsOfSkulliesEvaluator : PriorityEvaluator
{
	bool hardCash;
	int count = 800;
	public LotsOfSkulliesEvaluator(int count, bool hardCash)
	{
		this.count = count;
		this.hardCash = hardCash;
	}

	public override int Evaluate(Incentive incentive)
	{
		if(incentive.ViewsCount==0 && GameDataBase<GameData>.Instance!=null)
		{
			if(hardCash)
			{
				// With count 800, a hard-cash balance of 950 passes and 799 does not.
				if(GameDataBase<GameData>.Instance.PlayerHardCash>=count && MonoBehaviorSingletonCreate<Shop>.Instance.CanPurchaseItemsHardCash())
					return incentive.Priority;
			}
			else if(GameDataBase<GameData>.Instance.PlayerSoftCash>=count && MonoBehaviorSingletonCreate<Shop>.Instance.CanPurchaseItemsSoftCash())
				return incentive.Priority;
		}
 
		return -1;
	}
}
