/*
 * Drives the popup that offers shop item 2023. On enable it hooks the popup's close event and sets
 * up the icon from the popup parameters. When the popup closes with Yes, it shows a processing
 * popup and starts the purchase. OnPurchase then grants the rewards, shows a localized error
 * popup, or just closes, depending on the result.
 */
using UnityEngine;

public class SpecialGift4Popup : MonoBehaviour
{
    private GUI3DPopup popup;
	
    private void OnEnable()
    {
        if(popup == null)   popup = GetComponent<GUI3DPopup>();
        
        if(popup != null)
        {
            popup.CloseEvent += OnCloseBuyPopup;
			
            object[] pms = popup.Params;
			
            // Params need an object name and a skin name as the first two strings, plus an
            // optional float scale; anything else leaves the icon unchanged.
            if(pms != null && popup.Icon != null && pms.Length >= 2 && pms[0] is string && pms[1] is string)
            {
                string objectName = pms[0] as string;
                string skinName = pms[1] as string;
				
                float scale = 1.0f;
				
                // Only a boxed float is read, so an int or double scale is ignored and 1 is kept.
                if(pms.Length >= 3 && pms[2] is float)
                {
                    scale = (float)pms[2];
                }
				
                GUI3DSkinType gui3DSkinType = GUI3DGlobalParameters.Instance.GetSkinType(objectName, skinName);
				
                // Size is zeroed before the first refresh. A scale other than 1 then multiplies
                // the size that refresh left, so 0.5 halves both axes, and refreshes again with
                // the second argument true.
                popup.Icon.ObjectSize = Vector2.zero;
                popup.Icon.RefreshMaterial(gui3DSkinType);
				
                if(scale != 1.0f)
                {
                    popup.Icon.ObjectSize = new Vector2(popup.Icon.ObjectSize.x * scale, popup.Icon.ObjectSize.y * scale);
                    popup.Icon.RefreshMaterial(gui3DSkinType,true);
                }
            }
        }   
    }
    
    private void OnDisable()
    {
        if(popup == null)   popup = GetComponent<GUI3DPopup>();
        
        if(popup != null)
        {
            popup.CloseEvent -= OnCloseBuyPopup;
        }    
    }
	
    private void OnCloseBuyPopup(GUI3DPopupManager.PopupResult result)
    {
        // Marked as shown whatever the result, so a declined popup also counts as seen.
        ConfigParams.Instance.SpecialGiftAlreadyShown = true;
		
        if(result == GUI3DPopupManager.PopupResult.Yes)
        {
            GUI3DPopupManager.Instance.ShowPopup("Processing");
            Shop.Instance.Purchase(2023, OnPurchase);
        }
    }
	
	/// <summary>
	/// Close handler for the error popup; it runs the GUI's "GoNext" transition.
	/// </summary>
	private void OnClose(GUI3DPopupManager.PopupResult result)
	{
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext", true);
	}

    private void OnPurchase(ShopBase<global::Shop>.PurchaseResult res, string error)
    {
        if (res == ShopBase<Shop>.PurchaseResult.Ok)
        {
            Debug.Log("Closed OK");
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes, true);
			
			// On success the processing popup is closed with Yes, then 30 hard cash and two of
			// each of four items are added.
			GameDataBase<GameData>.Instance.PlayerHardCash += 30;
			
			global::Shop.Instance.AddItemToInventory(200, 2, true);
			global::Shop.Instance.AddItemToInventory(201, 2, true);
			global::Shop.Instance.AddItemToInventory(203, 2, true);
			global::Shop.Instance.AddItemToInventory(205, 2, true);
		}
        else if(res == Shop.PurchaseResult.Error)
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No, true);
            Debug.LogError("Purchase failed: " + error);
            error = GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation", "!BAD_TEXT!");
            GUI3DPopupManager.Instance.ShowPopup(
                "Error",
                error,
                GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"),
                new GUI3DPopupManager.OnCloseCallback(OnClose)
                );
        }
        else
        {
            // Results other than Ok and Error close the processing popup with No and grant
            // nothing.
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        }
    }
}
