/*
 * Decides which shop items the pooled slider shows. The checks run in order, and the first rule
 * that matches decides the result.
 */
using System;

public class ShopPageSlider : GUI3DPooledPageSlider<ItemInfo, ShopPage> 
{
    protected override bool CustomFilterVisibility( ItemInfo item )
    {
        // HiddenAlways overrides every other rule.
        if ( item.HiddenAlways )
        {
            return false;
        }

		if (item.IsTegraItem)
		{
			if (QualityManager.IsTegra4())
				return true;
			else
			{
				// Besides hiding it, this permanently marks the item disabled on other platforms.
				item.Enabled = false;
				return false;
			}
		}
		
		if (item.IsBlackberryItem)
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.BB10Player)
				return true;
			else
			{
				item.Enabled = false;
				return false;
			}
		}
		
		// Market items with Days above 0 return here, so the one-time and hidden rules below never
		// apply to them. With Days = 3, a last share 3 days ago gives 3 <= 3, so the item is
		// hidden; at 4 days it is shown. Tags other than Twitter and Facebook keep intervalDays at
		// 0 and stay hidden.
		if (item is MarketItemInfo && ((MarketItemInfo)item).Days > 0)
		{
			int days = ((MarketItemInfo)item).Days;
			int intervalDays = 0;
			if (item.Tag == "Twitter")
				intervalDays = (DateTime.Now.Date - GameDataBase<GameData>.Instance.LastTwitterDate).Days;	
			else if (item.Tag == "Facebook")
				intervalDays = (DateTime.Now.Date - GameDataBase<GameData>.Instance.LastFacebookDate).Days;	
			
			if (intervalDays <= days)
				return false;
			else
				return true;
		}
		
        if ( (item is MarketItemInfo) && ((MarketItemInfo)item).OneTime && item.Purchased )
        {
            UnityEngine.Debug.Log("Item: "+item.Name+" hide...");
            return false;
        }

        // Hidden items appear only once purchased, and purchased value packs are hidden.
        if ( !item.HiddenItem || item.Purchased )
        {
            if ( !item.IsValuePack || !item.Purchased )
            {
                return true;
            }
        }

        return false;
    }
}
