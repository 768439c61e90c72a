/*
 * Offers the incentive, logging each time, when the play count is odd or all four listed items are
 * bought; otherwise returns -1.
 */
using UnityEngine;

public class SpecialGiftBag3Evaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool GiftBagPurchased = MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(21) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4010) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4231) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4304);
		if(ConfigParams.Instance.PlaysCount % 2 != 0 || GiftBagPurchased)
		{		
			Debug.Log ("Show special gift popup!");
			return incentive.Priority;
		}
		
		return -1;
	}
}
