/*
 * Returns -1 once all four listed items are bought. Otherwise it offers the incentive on odd play
 * counts, so 3 plays passes and 4 does not.
 */
using UnityEngine;

public class SpecialGiftBag2Evaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool GiftBagPurchased = MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(21) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4010)
			                     && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4231) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4304);
		if(GiftBagPurchased)
		{
			return -1;
		}
		
		if(ConfigParams.Instance.PlaysCount % 2 != 0)
		{		
			Debug.Log ("Show special gift popup!");
			return incentive.Priority;
		}
		
		return -1;
	}
}
