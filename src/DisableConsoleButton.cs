/*
 * Hides this object once shop item 2023 is purchased, checking on enable and then on every 20th
 * frame. The flag is static, so once any instance sees the purchase, Update returns at once on
 * every instance.
 */
using UnityEngine;

public class DisableConsoleButton : MonoBehaviour
{
#region unity
	void OnEnable()
    {
        MarketItemInfo skinItem = (MarketItemInfo)Shop.Instance.GetItem(2023);

        if(skinItem.Purchased)
        {
            isPurchased = true;
            
            gameObject.SetActive(false);
        }
    }

    static bool isPurchased = false;

    void Update()
    {
        if(isPurchased)
        {
            return;
        }
        
        if(Time.frameCount % 20 != 0)
        {
            return;
        }

        MarketItemInfo skinItem = (MarketItemInfo)Shop.Instance.GetItem(2023);

        if(skinItem.Purchased)
        {
            isPurchased = true;
            
            gameObject.SetActive(false);
        }
    }

#endregion
}
