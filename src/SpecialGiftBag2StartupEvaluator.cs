/*
 * Returns -1 in the first session, after the gift has been shown, or once all four listed items
 * are bought. Otherwise it offers the incentive when sessions plus plays is odd, for example 2 + 3
 * = 5.
 */
using UnityEngine;

public class SpecialGiftBag2StartupEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool GiftBagPurchased = MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(21) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4010) &&
									MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4231) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4304);
		if(ConfigParams.Instance.sessionsCount <= 1 || GiftBagPurchased || ConfigParams.Instance.SpecialGiftAlreadyShown)
		{
			return -1;
		}
		
		if((ConfigParams.Instance.sessionsCount + ConfigParams.Instance.PlaysCount) % 2 != 0)
		{		
			return incentive.Priority;
		}
		
		return -1;
	}
}
