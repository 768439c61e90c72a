/*
 * Offers the incentive until every one of the seven listed items is bought. The && chain stops
 * calling HasPurchasedItem at the first item not bought, which already settles the result.
 */
using UnityEngine;

public class SpecialGiftBagEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		bool GiftBagPurchased = MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(21) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4010)
			                     && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4231) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4304)
								 && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4501) && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4102)
								 && MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(4401);
		if(!GiftBagPurchased)
		{
			return incentive.Priority;
		}
		
		return -1;
	}
}
