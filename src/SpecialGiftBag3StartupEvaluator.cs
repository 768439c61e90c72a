/*
 * Returns -1 in the first session or after the gift has been shown. Otherwise it offers the
 * incentive when sessions plus plays is odd or all four listed items are bought; an even total
 * such as 3 + 3 needs the purchases.
 */
using UnityEngine;

public class SpecialGiftBag3StartupEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool GiftBagPurchased = MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(21) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4010) &&
									MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4231) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4304);
		if(ConfigParams.Instance.sessionsCount <= 1 || ConfigParams.Instance.SpecialGiftAlreadyShown)
		{
			return -1;
		}
		
		if((ConfigParams.Instance.sessionsCount + ConfigParams.Instance.PlaysCount) % 2 != 0 || GiftBagPurchased)
		{		
			return incentive.Priority;
		}
		
		return -1;
	}
}
