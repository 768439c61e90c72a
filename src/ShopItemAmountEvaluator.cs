/*
 * Offers the incentive when the shop item exists and its count is inside the inclusive min..max
 * range. A missing item, or a count such as 3 against 0..2, gives -1.
 */
using UnityEngine;

public class ShopItemAmountEvaluator : PriorityEvaluator
{
	int shopItemId = 0;
	int minAmount = 0;
	int maxAmount = 0;

	public ShopItemAmountEvaluator(int shopItemId, int minAmount , int maxAmount)
	{
		this.shopItemId = shopItemId;
		this.minAmount = minAmount;
		this.maxAmount = maxAmount;
	}

	public override int Evaluate(Incentive incentive)
	{
		ItemInfo item = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(shopItemId);
		if(item != null && item.Count>=minAmount && item.Count<=maxAmount)
		{
			return incentive.Priority;
		}		
		
		return -1;	
	}
}
