/*
 * Opens the daily-offer popup when its button is released. A current unexpired sale is shown
 * directly, and so is any current sale while the device is offline. Otherwise it requests an offer
 * and shows a processing popup. On the callback it closes that popup, stores the offer, refreshes
 * the shop and shows the offer. Confirming the offer popup equips or selects the sale item if it
 * is owned, then plays the panel's outro.
 */
using UnityEngine;

public class DailyOfferButton : MonoBehaviour
{
    GUI3DButton button;

    public GUI3DTransition PanelTransition = null;

    #region unity
    void OnEnable()
    {
        // Both OnEnable and OnDisable fetch the button lazily, so the handler is added to and
        // removed from the same component whichever runs first.
        if(button == null)
        {
            button = GetComponent<GUI3DButton> ();
        }

        button.ReleaseEvent += OnRelease;   
    }
    
    void OnDisable()
    {
        if(button == null)
        {
            button = GetComponent<GUI3DButton> ();
        }

        button.ReleaseEvent -= OnRelease;   
    }
    #endregion
    #region event handlers

    void OnRelease (GUI3DOnReleaseEvent evt)
    {
        // With no network, an expired current sale is still shown rather than a new one being
        // requested.
        if(SalesManager.Instance.CurrentSale != null && (!SalesManager.Instance.CurrentSale.HasExpired() || Application.internetReachability == NetworkReachability.NotReachable))
        {
            ShowDailyOffer();
        }
        else
        {
            DailyOffer.Instance.GetOffer(OnGetOffer);

            GUI3DPopupManager.Instance.ShowPopup("Processing");
        }
    }

    void OnGetOffer (bool res, DailyOfferInfo doi)
    {
        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);

        if(res)
        {
            SalesManager.Instance.SetDailyOffer(doi);
            // The cards show the new sale's prices, as they drop an ended one below.
            Shop.Instance.RefreshItems();
            ShowDailyOffer();
        }
        else
        {
            // Refreshed on failure as well, so the shop matches the sale state even when no new
            // offer arrives.
            Shop.Instance.RefreshItems();
            
            GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("DailyOffer", "NoOfferError"));
        }
    }

    void ShowDailyOffer()
    {
        ItemInfo saleItem = Shop.Instance.GetItem(SalesManager.Instance.CurrentSale.itemId);
        
        GUI3DSkinType SkinType = GUI3DGlobalParameters.Instance.GetSkinType(saleItem.HdPictureGroup, saleItem.HdPictureName);
        GUI3DSkinType fSkinType = GUI3DGlobalParameters.Instance.GetSkinType(saleItem.PictureGroup, saleItem.PictureName);

        // The HD material is loaded before the popup opens, and the sale item goes in as the
        // popup's first parameter.
        GUI3DGlobalParameters.Instance.LoadHDMaterial(SkinType, fSkinType, true);

        GUI3DPopupManager.Instance.ShowPopup("DailyOffer", SkinType, OnCloseBuyPopup, new object[] {saleItem});
    }

    void OnCloseBuyPopup(GUI3DPopupManager.PopupResult result)
    {
        if( result == GUI3DPopupManager.PopupResult.Yes)
        {
            // Confirmation acts only in the main menu or when no mob mission is active, and only
            // an already purchased item is equipped or selected.
            if(Loader.GetLevel() == Loader.GetMainMenuLevelName() ||
               !MobMissionManager.Instance.IsMobActive)
            {
                ItemInfo item = Shop.Instance.GetItem(SalesManager.Instance.CurrentSale.itemId);

                if(item.Purchased)
                {
                    if(item.Equippable)
                    {
                        Shop.Instance.Equip(item);
                    }
                    else if(item.Selectable)
                    {
                        Shop.Instance.Select(item);
                    }

                    if(PanelTransition != null)
                    {
                        PanelTransition.StartOutroTransition();
                    }
                }
            }
        }
    }
    #endregion
}
