/*
 * Static entry point that decides whether to show a special gift offer and reports the outcome
 * through one stored callback. ShowPopup picks the offer by game mode and by what the shop says is
 * owned. When everything is owned it answers true at once. Otherwise it shows the popup, and
 * OnClose either answers false or waits for the shop's next purchase success or failure event.
 */
using UnityEngine;
using System;

public class SpecialGiftManager 
{
    public delegate void Callback(bool res);
	
    /// <summary>
    /// Only one callback is held; a new ShowPopup call replaces any earlier one still waiting.
    /// </summary>
    private static Callback callback = null;
	
	/// <summary>
	/// Returns false only when IsPopupActive refuses, and then the callback is not called. True
	/// means the callback was already called, or will be when the popup or purchase ends.
	/// </summary>
	public static bool ShowPopup(Callback clbk, GameMode mode)
	{
		if(IsPopupActive(mode))
		{
			callback = clbk;
			
			// Versus single player checks item 2024 and pauses the game before showing its popup;
			// the other branch shows its popup without pausing.
			if(mode == GameMode.VersusSinglePlayer)
            {
                MarketItemInfo itmInfo2 = (MarketItemInfo)Shop.Instance.GetItem(2024);
                if (!itmInfo2.Purchased)
                {
                    MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
                    GUI3DPopupManager.Instance.ShowPopup(
                        "SpecialGift5Popup",
                        GUI3DLocalization.Instance.GetText("Popups", "SpecialGift5Description", "!BAD_TEXT!"),
                        GUI3DLocalization.Instance.GetText("Popups", "SpecialGift5Title", "!BAD_TEXT!"),
                        new GUI3DPopupManager.OnCloseCallback(OnClose)
                        );
                }
                else
                {
                    if(callback != null)    callback(true);
                }
			}
			else
			{
				// All seven items must be owned to skip the popup; missing any one shows it.
				bool hasAll = Shop.Instance.HasPurchasedItem(21) &&
				Shop.Instance.HasPurchasedItem(4010) &&
				Shop.Instance.HasPurchasedItem(4231) &&
				Shop.Instance.HasPurchasedItem(4304) &&
				Shop.Instance.HasPurchasedItem(4501) &&
				Shop.Instance.HasPurchasedItem(4102) &&
				Shop.Instance.HasPurchasedItem(4401);
				
				if(!hasAll)
				{
					GUI3DPopupManager.Instance.ShowPopup(
						"SpecialGift2Popup",
						GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Description", "!BAD_TEXT!"),
						GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Title", "!BAD_TEXT!"),
						new GUI3DPopupManager.OnCloseCallback(OnClose)
					);
				}
				else
				{
					if(callback != null)	callback(true);
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Survival is always active. Any other mode is inactive only when "activate_pack" is reported
	/// purchased, and active otherwise.
	/// </summary>
	private static bool IsPopupActive(GameMode mode)
	{
		if(mode == GameMode.Survival) return true;
		
		if(ZallavoInAppAndroid.ZallavoIsItemPurchased("activate_pack")) return false;
		
		if(mode == GameMode.Normal || mode == GameMode.VersusSinglePlayer)
		{
			return true;
		}
		
		return true;
	}
	
	/// <summary>
	/// True when the "SurvivalFirstTime" preference is 0 or unset, since 0 is the default.
	/// </summary>
	static private bool IsFirstTime()
	{
		if(PlayerPrefsWrapper.GetInt("SurvivalFirstTime", 0) == 0)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// In Survival, 1 is picked half the time from Random.value; otherwise it is 2 when any of the
	/// four items is missing, else 1. A value of 0.3 with one item missing gives 2. Other modes
	/// give 3.
	/// </summary>
	private static int SelectPopup(GameMode mode)
	{
		if(mode == GameMode.Survival)
        {
			bool hasSpecialOutfit = Shop.Instance.HasPurchasedItem(21) &&
				Shop.Instance.HasPurchasedItem(4010) &&
				Shop.Instance.HasPurchasedItem(4231) &&
				Shop.Instance.HasPurchasedItem(4304);
			
			if(UnityEngine.Random.value >= 0.5f)	return 1;
				
			if(!hasSpecialOutfit) return 2;
				
			return 1;
		}
		
		return 3;
	}
	
	/// <summary>
	/// A Yes close only subscribes to the shop's purchase events; the answer comes from whichever
	/// of them fires next.
	/// </summary>
	private static void OnClose(GUI3DPopupManager.PopupResult result)
	{
		if(result == GUI3DPopupManager.PopupResult.Yes)
		{
			Shop.Instance.PurchaseSuccessEvent += OnPurchaseSuccess;
			Shop.Instance.PurchaseFailedEvent += OnPurchaseFailed;
		}
		else
		{
			if(callback != null)	callback(false);
		}
	}
	
	/// <summary>
	/// Both handlers unsubscribe together, so a later purchase does not reach the callback again.
	/// </summary>
	static private void OnPurchaseSuccess(ItemInfo item, bool isPurchase)
	{
		Shop.Instance.PurchaseSuccessEvent -= OnPurchaseSuccess;
	    Shop.Instance.PurchaseFailedEvent -= OnPurchaseFailed;
		
		if(callback != null)	callback(true);
	}
	
	static private void OnPurchaseFailed(ItemInfo item, bool isPurchase)
	{
		Shop.Instance.PurchaseSuccessEvent -= OnPurchaseSuccess;
	    Shop.Instance.PurchaseFailedEvent -= OnPurchaseFailed;
		
		if(callback != null)	callback(false);
	}
}
