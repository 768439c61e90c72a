/*
 * On enable, plays the panel's intro transition when there is a current unexpired sale, the shop
 * is available and the sale item is not yet purchased. A purchased item disables and resets the
 * transition instead. With no valid sale, the transition is left as it was.
 */
using UnityEngine;

public class DailyOfferPanelEnabler : MonoBehaviour
{
    GUI3DTransition transition;

    #region unity
    void OnEnable()
    {
        if(transition == null)
        {
            transition = GetComponent<GUI3DTransition> ();
        }
        
        if(SalesManager.Instance != null && 
           SalesManager.Instance.CurrentSale != null && 
           !SalesManager.Instance.CurrentSale.HasExpired() && 
           Shop.IsAvailable())
        {
            ItemInfo saleItem = Shop.Instance.GetItem(SalesManager.Instance.CurrentSale.itemId);

            if(!saleItem.Purchased)
            {
                transition.Enabled = true;
                transition.StartIntroTransition ();
            }
            else
            {
                transition.Enabled = false;
                transition.Reset();
            }
        }
    }
    #endregion
    #region event handlers
    #endregion
}
