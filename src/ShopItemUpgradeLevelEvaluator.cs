/*
 * Offers the incentive when the shop item's upgrade level is inside the inclusive min..max range
 * and, if validateCanBuy is set, the shop says the item can be purchased.
 */
using UnityEngine;

public class ShopItemUpgradeLevelEvaluator : PriorityEvaluator
{
	int shopItemId = 0;
	int minLevel = 0;
	int maxLevel = 0;
	bool validateCanBuy = false;

	public ShopItemUpgradeLevelEvaluator(int shopItemId, int minLevel , int maxLevel , bool validateCanBuy=false)
	{
		this.shopItemId = shopItemId;
		this.minLevel = minLevel;
		this.maxLevel = maxLevel;
		this.validateCanBuy = validateCanBuy;
	}

	public override int Evaluate(Incentive incentive)
	{
		ItemInfo item = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(shopItemId);
		if(item != null && item.Upgrades>=minLevel && item.Upgrades<=maxLevel)
		{
			// When validateCanBuy is false, the purchase check is skipped entirely.
			if(!validateCanBuy || MonoBehaviorSingletonCreate<Shop>.Instance.CanPurchaseItem(item))
			{
				return incentive.Priority;
			}
			else
			{
				return -1;
			}
		}		
		
		return -1;	
	}
}
