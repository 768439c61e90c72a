/*
 * Presents one shop entry on a sliding shop page and turns a tap on it into the matching shop
 * action. OnRelease sorts the item by state: owned or free items are equipped, unequipped,
 * selected, shown in an info popup, or, for the OfferWall, Twitter, Facebook and OpenURL tags,
 * sent through a restore or confirmation flow. Market items flagged Market go to Shop.Purchase
 * with OnPurchase as callback, and other priced items are bought at once through
 * OnCloseBuyPopup_BuyItem. Refresh rebuilds the visibility of every background, frame, price,
 * upgrade and count widget from the item, and SetIcon places and tints the picture. Store results
 * return through OnPurchase, which closes the pending popup and grants pack contents, while Update
 * pulses the entry's scale whenever blinking is on.
 */
using UnityEngine;

public class ShopItem : ShopPageSliderItem
{
    /// <summary>
    /// Currency icons beside the price. Refresh shows the coin icon for soft-cash items and the
    /// hard-cash icon for hard-cash items, using the coin icon when no hard-cash icon is assigned.
    /// It hides both once the item is owned or free, and shows both on disabled items.
    /// </summary>
    public GUI3DObject CoinIcon;
    public GUI3DObject HardCashIcon;	
    /// <summary>
    /// Price plates. For a hard-cash item Refresh uses HardCashPriceBackground when it is assigned
    /// and otherwise PriceBackground.
    /// </summary>
    public GUI3DObject PriceBackground;
    public GUI3DObject HardCashPriceBackground;
    /// <summary>
    /// Action hints drawn on owned items. Refresh shows UseBackground or SelectBackground only when
    /// the item can be equipped or selected and no mob is active outside the main menu.
    /// UnequipBackground replaces EquippedFrame on equipped items that can be unequipped.
    /// </summary>
    public GUI3DObject UseBackground;
    public GUI3DObject UnequipBackground;
    public GUI3DObject SelectBackground;
    public GUI3DObject EquippedBackground;
    public GUI3DObject SelectedBackground;
    public GUI3DObject Background;
	public GUI3DObject ComingSoon;
	
    /// <summary>
    /// EquippedFrame marks an equipped item that cannot be unequipped, and SelectedFrame marks a
    /// selected item. Refresh hides both in every other state.
    /// </summary>
    public GUI3DFrame EquippedFrame;
    public GUI3DFrame SelectedFrame;
    public GUI3DFrame PurchasedBackground;
    /// <summary>
    /// Price texts. Refresh picks which one shows in the same way as the price plates above.
    /// </summary>
    public GUI3DText Price;
    public GUI3DText HardCashPrice;
    public GUI3DText Purchased;
    public GUI3DText MaxedOut;
    /// <summary>
    /// Shows the consumable stock, or "+" at 99 and above. Refresh clears it for non-consumables.
    /// </summary>
    public GUI3DText ConsumableCount;
    /// <summary>
    /// Shown only for consumable items.
    /// </summary>
    public GUI3DFrame Stamp;
    /// <summary>
    /// Transition name run on GUI3DManager after an equip or select, but only when
    /// ExecuteBackTransitionOnSelect is true.
    /// </summary>
    public string BackTransition = "Back";
    public GUI3DObject PurchasedIcon;

    /// <summary>
    /// One marker per upgrade level. Refresh indexes this array from 0 up to Item.Upgradeable - 1,
    /// so it needs at least that many entries whenever the item is upgradeable.
    /// </summary>
    public GUI3DObject[] Upgrades;
    /// <summary>
    /// UpgradeCounter shows "x" followed by the upgrade value, and only when the item asks for a
    /// counter and the value is above 1.
    /// </summary>
    public GUI3DObject UpgradeContainer;
    public GUI3DText UpgradeCounter;
    /// <summary>
    /// GUI and tab names used by OnCloseNotEnoughMoney, which activates or finds the shop GUI and
    /// switches it to the money tab.
    /// </summary>
    public string ShopGUI;
    public string MoneyTab;
    /// <summary>
    /// Popup names passed to GUI3DPopupManager.ShowPopup. Processing is shown before a store
    /// purchase or URL open and is closed by the callbacks. Error carries failure and result
    /// messages, and ConfirmURL asks the player before an online action.
    /// </summary>
    public string ItemInfoPopup;
    public string BuyPopup;
    public string NotEnoughMoneyPopup;    
    public string Processing;
    public string Error;
    public string ConfirmURL;
	
    /// <summary>
    /// EquipOnBuy is read only by OnCloseBuyPopup, which equips or selects an item right after it
    /// is bought.
    /// </summary>
    public bool EquipOnBuy = true;
    public bool ExecuteBackTransitionOnSelect = false;
	
	/// <summary>
	/// Sale badge. Refresh fills it only when all three widgets are assigned and the current sale
	/// targets this item.
	/// </summary>
	public GUI3DObject DiscountIcon;
	public GUI3DText PercentText;
	public GUI3DText OffText;
	/// <summary>
	/// FreeText is cleared on every Refresh and set to the localized "Free!" only for owned or free
	/// items.
	/// </summary>
	public GUI3DText FreeText;
    /// <summary>
    /// When assigned, DesText receives the item description, and SetIcon then forces the icon scale
    /// to 0.7.
    /// </summary>
    public GUI3DText DesText;

    /// <summary>
    /// Tap handler. Checks are ordered: coming-soon first, then owned or free items, then Market
    /// store items, and finally priced in-game items.
    /// </summary>
    protected override void OnRelease(GUI3DOnReleaseEvent evt)
    {
        // Coming-soon items ignore taps completely.
        if (Item.ComingSoon == true) return;

        // The HD picture is used only if the quality settings report HD icons and both the HD
        // group and the HD name are non-empty. Otherwise the normal picture group and name are
        // used.
        bool useHd = QualityManager.HasHDIcons() &&
            Item.HdPictureGroup != null && Item.HdPictureGroup != string.Empty &&
            Item.HdPictureName != null && Item.HdPictureName != string.Empty;

        // Example: a non-market item with price 0 enters this branch even if it was never
        // purchased. A MarketItemInfo with Market true and price 0 skips it and goes to the store
        // branch below.
        if (Item.Purchased == true || (Shop.Instance.GetItemPrice(Item) == 0 && !(Item is MarketItemInfo && (Item as MarketItemInfo).Market)))
        {
            // Skin for the icon shown in the confirmation popups below.
            GUI3DSkinType skinType;
            if (useHd)
            {
                skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.HdPictureGroup, Item.HdPictureName);
            }
            else
            {
                skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
            }

            // Tags are tested before the equip and select flags, so an item with one of these four
            // tags never reaches the equip or select logic.
            if (Item.Tag == "OfferWall")
            {
                // Each online action first checks reachability. With no connection it shows a
                // localized error popup, and "!BAD_TEXT!" is the fallback text when a key is
                // missing.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    GUI3DPopupManager.Instance.ShowPopup("Processing");
                    // Both callbacks close the current popup, which is the Processing popup opened
                    // just above.
                    Shop.Instance.RestoreTransactions(new ISolnoLioInAppRestoreSuccess(OnRestoreSuccess), new ISolnoLioInAppOnError(OnRestoreError));
                }
                else
                {
                    GUI3DPopupManager.Instance.ShowPopup(Error, GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));					
                }
            }
            else if (Item.Tag == "Twitter")
            {
                // Open URL Confirmaation Popup
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // The confirmation popup shows the item's description, name and icon. Its
                    // result is passed to OnConfirmTwitter.
                    GUI3DPopupManager.Instance.ShowPopup(ConfirmURL, Item.Description, Item.Name, skinType, new GUI3DPopupManager.OnCloseCallback(OnConfirmTwitter));
                }
                else
                {
                    GUI3DPopupManager.Instance.ShowPopup(Error, GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));					
                }
            }
            else if (Item.Tag == "Facebook")
            {
                // Open URL Confirmaation Popup
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // On Yes, OnConfirmFacebook records the date and starts the purchase.
                    GUI3DPopupManager.Instance.ShowPopup(ConfirmURL, Item.Description, Item.Name, skinType, new GUI3DPopupManager.OnCloseCallback(OnConfirmFacebook));
                }
                else
                {
                    GUI3DPopupManager.Instance.ShowPopup(Error, GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));					
                }
            }
            else if (Item.Tag == "OpenURL")
            {
                // Open URL Confirmaation Popup
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // On Yes, OnConfirmURL opens the item's Url and buys it.
                    GUI3DPopupManager.Instance.ShowPopup(ConfirmURL, Item.Description, Item.Name, skinType, new GUI3DPopupManager.OnCloseCallback(OnConfirmURL));
                }
                else
                {
                    GUI3DPopupManager.Instance.ShowPopup(Error, GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));					
                }
            }
            else if (Item.Equippable == true)
            {
                // An equipped item can only be unequipped. One that is not unequippable ignores
                // the tap.
                if (Item.Equipped == true)
                {
                    if (Item.Unequippable == true)
                    {
                        // Equip changes happen only on the main menu level or while
                        // MobMissionManager reports no active mob. Otherwise the tap does nothing.
                        if (Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive)
                        {
                            Shop.Instance.Unequip((ShopItemInfo)Item);
                        }
                    }
                }
                else
				{
					// The same level and mob rule applies to equipping.
					if (Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive)
					{
	                    Shop.Instance.Equip((ShopItemInfo)Item);
                    	// The back transition runs only after the equip call has been made.
                    	if (ExecuteBackTransitionOnSelect == true)
						{
                    	    MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(BackTransition);
						}
					}
                }
            }
            else if (Item.Selectable == true)
            {
                // For an already selected item, Unselectable takes priority. A World item that
                // cannot be unselected reopens the difficulty popup.
                if (Item.Selected == true)
                {
                    if (Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive)
					{
	                    if (Item.Unselectable == true)
	                    {
	                        Shop.Instance.Unselect((ShopItemInfo)Item);
	                    }
	                    else if (Item.Tag == "World")
	                    {
	                        GUI3DPopupManager.Instance.ShowPopup("SelectDifficulty");
	                    }
					}
                }
                else
				{
					if (Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive)
					{
	                    // Selecting a World item also opens SelectDifficulty, and the optional
	                    // back transition runs after that.
	                    Shop.Instance.Select((ShopItemInfo)Item);
                        if (Item.Tag == "World")
                        {
                            GUI3DPopupManager.Instance.ShowPopup("SelectDifficulty");
                        }
                    	if (ExecuteBackTransitionOnSelect == true)
						{
                    	    MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(BackTransition);
						}
					}
                }
            }
            else
            {
                // Owned items with no action open the info popup. The item is passed as the popup
                // parameter.
                object[] parameters = new object[] { Item };

                if (useHd)
                {
                    skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.HdPictureGroup, Item.HdPictureName);
                    GUI3DSkinType skinType2 = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
                    // Loads the HD material with the normal skin passed alongside it and false as
                    // the third argument. The buy branch below passes true.
                    GUI3DGlobalParameters.Instance.LoadHDMaterial(skinType, skinType2, false);
                }
                else
                {
                    skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
                }


                GUI3DPopupManager.Instance.ShowPopup(ItemInfoPopup, Item.Description, Item.Name, skinType, parameters);
            }
        }
        else if (Item is MarketItemInfo && (Item as MarketItemInfo).Market)
        {
            // With Shop.DebugMode on, every Market item except the four online tags is bought
            // straight away. That skips the special gift popups below.
            if (MonoBehaviorSingletonCreate<Shop>.Instance.DebugMode == true &&
                Item.Tag != "OfferWall" &&
                Item.Tag != "Twitter" &&
                Item.Tag != "Facebook" &&
                Item.Tag != "OpenURL")
            {
                GUI3DPopupManager.Instance.ShowPopup(Processing);
                Shop.Instance.Purchase(Item.Id, new Shop.OnPurchase(OnPurchase));
            }
            else if (Item.Id == 2020)
            {
                GUI3DPopupManager.Instance.ShowPopup("SpecialGiftPopup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftDescription", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGiftTitle", "!BAD_TEXT!"));
            }
            else if (Item.Id == 2022)
            {
                GUI3DPopupManager.Instance.ShowPopup("SpecialGift3Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift3Description", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift3Title", "!BAD_TEXT!"));
            }
            else if (Item.Id == 2021) 
            {
                GUI3DPopupManager.Instance.ShowPopup("SpecialGift2Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Description", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Title", "!BAD_TEXT!"));
            }
			else if (Item.Id == 2023) 
            {
                GUI3DPopupManager.Instance.ShowPopup("SpecialGift4Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift4Description", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift4Title", "!BAD_TEXT!"));
            }
			else if (Item.Id == 2024) 
            {
                GUI3DPopupManager.Instance.ShowPopup("SpecialGift5Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift5Description", "!BAD_TEXT!"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift5Title", "!BAD_TEXT!"));
            }
            else
            {
                // Every other Market item shows Processing and buys through the store. OnPurchase
                // later closes the popup.
                GUI3DPopupManager.Instance.ShowPopup(Processing);
                Shop.Instance.Purchase(Item.Id, new Shop.OnPurchase(OnPurchase));		
            }
        }
        else
        {
            // Priced, unowned, non-market item. The HD material is prepared, then the buy flow
            // runs as if a confirmation popup had returned Yes, so no confirmation is shown.
            object[] parameters = new object[] { Item, PageSlider };

            GUI3DSkinType skinType;
            if (useHd)
            {
                skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.HdPictureGroup, Item.HdPictureName);
                GUI3DSkinType skinType2 = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
                GUI3DGlobalParameters.Instance.LoadHDMaterial(skinType, skinType2, true);
            }
            else
            {
                skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
            }

            OnCloseBuyPopup_BuyItem(GUI3DPopupManager.PopupResult.Yes);
        }
    }

    /// <summary>
    /// Buy flow. Only a Yes result does anything.
    /// </summary>
    private void OnCloseBuyPopup_BuyItem(GUI3DPopupManager.PopupResult result)
    {
        if (result == GUI3DPopupManager.PopupResult.Yes)
        {
            // With enough money the purchase runs without a callback, so no Processing popup
            // appears and OnPurchase is not called.
            if (Shop.Instance.CheckMoney(Item.Id))
            {
                Shop.Instance.Purchase(Item.Id);
            }
            else
            {
                // Hard-cash and market items short of money start a store purchase of item id 2004
                // behind a Processing popup. Soft-cash items instead get a NotEnoughSoftCash
                // popup.
                if (Item.HardCash == true || Item is MarketItemInfo)
                {
                    GUI3DPopupManager.Instance.ShowPopup(Processing);
                    Shop.Instance.Purchase(2004, new Shop.OnPurchase(OnPurchase));           
                }
                else
                {
                    // Example: price 500 with PlayerSoftCash 320 gives 180. This amount and the
                    // item are passed to the popup, whose result goes to OnCloseNotEnoughMoney.
                    int missingSoftCash = Shop.Instance.GetItemPrice(Item) - GameDataBase<GameData>.Instance.PlayerSoftCash;
                    GUI3DPopupManager.Instance.ShowPopup("NotEnoughSoftCash", new GUI3DPopupManager.OnCloseCallback(OnCloseNotEnoughMoney), new object[] { missingSoftCash, Item });
                }
            }
        }
    }
	
	private void OnCloseNotEnoughMoney_Hard(GUI3DPopupManager.PopupResult result)
	{
		// A Yes result runs the "GoHardCashShop" transition.
		if (result == GUI3DPopupManager.PopupResult.Yes)
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHardCashShop");
		}
	}

    /// <summary>
    /// Closes the Processing popup opened by the OfferWall branch with Yes, then reuses the Error
    /// popup to show the fixed texts "恢复成功" and "恢复购买".
    /// </summary>
    private void OnRestoreSuccess()
    {
        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
        GUI3DPopupManager.Instance.ShowPopup(Error, "恢复成功", "恢复购买");
    }

    private void OnRestoreError(string error)
    {
        // The store's error string is not shown. The popup named by the literal "Error" receives
        // the Error field as its second argument.
        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
        GUI3DPopupManager.Instance.ShowPopup("Error", Error);
    }

    private void OnConfirmTwitter(GUI3DPopupManager.PopupResult res)
    {
        if (res == GUI3DPopupManager.PopupResult.Yes)
        {
        }
    }

    /// <summary>
    /// Runs only on Yes. It records the date, buys the item with OnPurchase, closes the current
    /// popup with No, logs, then calls Zallavo.weibo.
    /// </summary>
    private void OnConfirmFacebook(GUI3DPopupManager.PopupResult res)
    {
        if (res == GUI3DPopupManager.PopupResult.Yes)
        {
            // DateTime.Now.Date stores the local calendar day with the time of day set to zero.
            PlayerAccount.GameData.LastFacebookDate = System.DateTime.Now.Date;
            Shop.Instance.Purchase(Item.Id, new Shop.OnPurchase(OnPurchase));
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
            Debug.Log("Posting on Facebook successful...");

            Zallavo.weibo();
        }
    }

    /// <summary>
    /// Item must be a MarketItemInfo. For any other type the as cast yields null and reading Url
    /// throws a NullReferenceException.
    /// </summary>
    private void OnConfirmURL(GUI3DPopupManager.PopupResult res)
    {
        if (res == GUI3DPopupManager.PopupResult.Yes)
        {
            // Processing stays open until OnPurchase closes it.
            GUI3DPopupManager.Instance.ShowPopup(Processing);
            Application.OpenURL((Item as MarketItemInfo).Url);
            (MonoBehaviorSingletonCreate<Shop>.Instance as Shop).Purchase(Item.Id, new Shop.OnPurchase(OnPurchase));
        }
    }

    /// <summary>
    /// Rebuilds the entry in a fixed order. It clears temporary texts, sets name, description and
    /// icon, applies one of three states (coming soon, owned or free, for sale), and then the
    /// upgrade and consumable sections, which run in every state.
    /// </summary>
    public override void Refresh()
    {
        // With no item bound nothing is changed, so widgets keep whatever they showed before.
        if (Item == null) return;
        if (UpgradeCounter != null)
        {
            // These are cleared first so that only the branch that applies below fills them again.
            UpgradeCounter.Text = string.Empty;
        }
		if (FreeText != null)
		{
			FreeText.Text = string.Empty;
		}
		if (DiscountIcon != null)
		{
			DiscountIcon.SetVisible(false);
		}
        if (Name != null)
        {
            // Locked items show an empty name. The name appears once the item is enabled, equipped
            // or already purchased.
            if (Item.Enabled || Item.Equipped || MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(Item.Id))
            {
                Name.SetText(Item.Name);
            }
            else
            {
                Name.SetText(string.Empty);
            }
        }
        if (DesText != null)
        {
            DesText.SetText(Item.Description);
        }
        // The icon is set before visibility so that its tint follows Enabled and Purchased.
        SetIcon();
        if (Button != null)
        {
            Button.SetVisible(true);
        }
        // Coming-soon state. Every price, frame and action widget is hidden, leaving only
        // Background and the ComingSoon marker.
        if (Item.ComingSoon)
        {
            if (PurchasedIcon != null)
            {
                PurchasedIcon.SetVisible(false);
            }
            if (Background != null)
            {
                Background.SetVisible(true);
            }
            if (EquippedFrame != null)
            {
                EquippedFrame.SetVisible(false);
            }
            if (EquippedBackground != null)
            {
                EquippedBackground.SetVisible(false);
            }
            if (UseBackground != null)
            {
                UseBackground.SetVisible(false);
            }
            if (UnequipBackground != null)
            {
                UnequipBackground.SetVisible(false);
            }
            if (SelectBackground != null)
            {
                SelectBackground.SetVisible(false);
            }
            if (PriceBackground != null)
            {
                PriceBackground.SetVisible(false);
            }
            if (HardCashPriceBackground != null)
            {
                HardCashPriceBackground.SetVisible(false);
            }
            if (Price != null)
            {
                Price.SetVisible(false);
            }
            if (HardCashPrice != null)
            {
                HardCashPrice.SetVisible(false);
            }
            if (EquippedFrame != null)
            {
                EquippedFrame.SetVisible(false);
            }
            if (EquippedBackground != null)
            {
                EquippedBackground.SetVisible(false);
            }
            if (SelectedFrame != null)
            {
                SelectedFrame.SetVisible(false);
            }
            if (SelectedBackground != null)
            {
                SelectedBackground.SetVisible(false);
            }
            if (UseBackground != null)
            {
                UseBackground.SetVisible(false);
            }
            if (SelectBackground != null)
            {
                SelectBackground.SetVisible(false);
            }
            if (ComingSoon != null)
            {
                ComingSoon.SetVisible(true);
            }
        }
        else if (Item.Purchased == true || (Item.Enabled == true && Shop.Instance.GetItemPrice(Item) == 0 && !(Item is MarketItemInfo && (Item as MarketItemInfo).Market && (Item as MarketItemInfo).PriceDollars != 0)))
        {
            if (FreeText != null)
            {
                // The empty fallback means a missing key shows nothing, not "!BAD_TEXT!".
                FreeText.Text = GUI3DLocalization.Instance.GetText("Shop", "Free!", string.Empty);
            }
            // Equipped items swap Background for EquippedBackground.
            if (Item.Equippable == true && Item.Equipped == true)
            {
                if (PurchasedIcon != null)
                {
                    PurchasedIcon.SetVisible(false);
                }
                if (Background != null)
                {
                    Background.SetVisible(false);
                }
                if (EquippedBackground != null)
                {
                    EquippedBackground.SetVisible(true);
                }
                // An unequippable item shows the unequip hint in place of the fixed equipped
                // frame.
                if (Item.Unequippable == true)
                {
                    if (EquippedFrame != null)
                    {
                        EquippedFrame.SetVisible(false);
                    }
                    if (UnequipBackground != null)
                    {
                        UnequipBackground.SetVisible(true);
                    }
                }
                else
                {
                    if (UnequipBackground != null)
                    {
                        UnequipBackground.SetVisible(false);
                    }
                    if (EquippedFrame != null)
                    {
                        EquippedFrame.SetVisible(true);
                    }
                }
                if (UseBackground != null)
                {
                    UseBackground.SetVisible(false);
                }
                if (SelectBackground != null)
                {
                    SelectBackground.SetVisible(false);
                }
            }
            else if (Item.Selectable == true && Item.Selected == true)
            {
                if (PurchasedIcon != null)
                {
                    PurchasedIcon.SetVisible(false);
                }
                if (Background != null)
                {
                    Background.SetVisible(false);
                }
                if (SelectedFrame != null)
                {
                    SelectedFrame.SetVisible(true);
                }
                if (SelectedBackground != null)
                {
                    SelectedBackground.SetVisible(true);
                }
                if (UseBackground != null)
                {
                    UseBackground.SetVisible(false);
                }
                if (SelectBackground != null)
                {
                    SelectBackground.SetVisible(false);
                }
            }
            else
            {
                if (PurchasedIcon != null)
                {
                    PurchasedIcon.SetVisible(false);
                }
                if (Background != null)
                {
                    Background.SetVisible(true);
                }
                if (EquippedFrame != null)
                {
                    EquippedFrame.SetVisible(false);
                }
                if (EquippedBackground != null)
                {
                    EquippedBackground.SetVisible(false);
                }
                if (UnequipBackground != null)
                {
                    UnequipBackground.SetVisible(false);
                }
                if (SelectedFrame != null)
                {
                    SelectedFrame.SetVisible(false);
                }
                if (SelectedBackground != null)
                {
                    SelectedBackground.SetVisible(false);
                }
                if (UseBackground != null)
                {
                    // IsAvailable is checked before Instance, so the hint still shows when no
                    // MobMissionManager exists.
                    if (Item.Equippable == true && 
						(Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.IsAvailable() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive))
                    {
                        UseBackground.SetVisible(true);
                    }
                    else
                    {
                        UseBackground.SetVisible(false);
                    }
                }
                if (SelectBackground != null)
                {
                    if (Item.Selectable == true && 
						(Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.IsAvailable() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive))
                    {
                        SelectBackground.SetVisible(true);
                    }
                    else
                    {
                        SelectBackground.SetVisible(false);
                    }
                }
            }
            // Price widgets are hidden in every owned or free layout.
            if (ComingSoon != null)
            {
                ComingSoon.SetVisible(false);
            }
            if (PriceBackground != null)
            {
                PriceBackground.SetVisible(false);
            }
            if (HardCashPriceBackground != null)
            {
                HardCashPriceBackground.SetVisible(false);
            }
            if (Price != null)
            {
                Price.SetVisible(false);
            }
            if (HardCashPrice != null)
            {
                HardCashPrice.SetVisible(false);
            }
            // An upgradeable item with a MaxedOut widget shows MaxedOut in place of the purchased
            // icon and label.
            if (Item.Upgradeable > 0 && MaxedOut != null)
            {
                if (PurchasedIcon != null)
                {
                    PurchasedIcon.SetVisible(false);
                }
                MaxedOut.SetVisible(true);
                if (Purchased != null)
                {
                    Purchased.SetVisible(false);
                }
            }
            else
            {
                if (PurchasedIcon != null)
                {
                    PurchasedIcon.SetVisible(true);
                }
                if (MaxedOut != null)
                {
                    MaxedOut.SetVisible(false);
                }
                if (Purchased != null)
                {
                    // A free item gets only the purchased icon. The Purchased label needs a
                    // non-zero price.
                    if (MonoBehaviorSingletonCreate<Shop>.Instance.GetItemPrice(Item) != 0)
                    {
                        Purchased.SetVisible(true);
                    }
                    else
                    {
                        Purchased.SetVisible(false);
                    }
                }
            }
            if (CoinIcon != null)
            {
                CoinIcon.SetVisible(false);
            }
            if (HardCashIcon != null)
            {
                HardCashIcon.SetVisible(false);
            }
        }
        else
        {
            // For-sale state. Ownership widgets are hidden, and the price widgets are chosen
            // below.
            if (PurchasedIcon != null)
            {
                PurchasedIcon.SetVisible(false);
            }
            if (ComingSoon != null)
            {
                ComingSoon.SetVisible(false);
            }
            if (Background != null)
            {
                Background.SetVisible(true);
            }
            if (EquippedFrame != null)
            {
                EquippedFrame.SetVisible(false);
            }
            if (EquippedBackground != null)
            {
                EquippedBackground.SetVisible(false);
            }
            if (UnequipBackground != null)
            {
                UnequipBackground.SetVisible(false);
            }
            if (SelectedFrame != null)
            {
                SelectedFrame.SetVisible(false);
            }
            if (SelectedBackground != null)
            {
                SelectedBackground.SetVisible(false);
            }
            if (UseBackground != null)
            {
                UseBackground.SetVisible(false);
            }
            if (SelectedBackground != null)
            {
                SelectedBackground.SetVisible(false);
            }

            // The widgets that will carry the price. Either can stay null if nothing suitable is
            // assigned.
            GUI3DObject priceBackgroundUse = null;
            GUI3DText priceText = null;

            // Enabled items show the button, the price and the currency icon. Disabled ones fall
            // to the else branch.
            if (Item.Enabled == true)
            {
                if (Button != null)
                {
                    Button.SetVisible(true);
                }
                // Hard-cash items hide the soft-cash price widgets, then fall back to them
                // whenever a hard-cash widget is missing.
                if (Item.HardCash == true)
                {
                    if (PriceBackground != null)
                    {
                        PriceBackground.SetVisible(false);
                    }
                    if (Price != null)
                    {
                        Price.SetVisible(false);
                    }
                    if (HardCashPriceBackground != null)
                    {
                        priceBackgroundUse = HardCashPriceBackground;                    
                    }
                    else
                    {
                        priceBackgroundUse = PriceBackground;
                    }
                    if (HardCashPrice != null)
                    {
                        priceText =  HardCashPrice;
                    }
                    else
                    {
                        priceText = Price;
                    }
                    if (HardCashIcon != null)
                    {
                        HardCashIcon.SetVisible(true);
                    }
                    else if (CoinIcon != null)
                    {
                        CoinIcon.SetVisible(true);
                    }
                }
                else
                {
                    if (HardCashPriceBackground != null)
                    {
                        HardCashPriceBackground.SetVisible(false);
                    }
                    if (HardCashPrice != null)
                    {
                        HardCashPrice.SetVisible(false);
                    }
                    if (CoinIcon != null)
                    {
                        CoinIcon.SetVisible(true);
                    }
                    if (HardCashIcon != null)
                    {
                        HardCashIcon.SetVisible(false);
                    }
                    priceBackgroundUse = PriceBackground;
                    priceText = Price;
                }
                if (priceBackgroundUse != null)
                {
                    priceBackgroundUse.SetVisible(true);
                }
                if (priceText != null)
                {
                    priceText.SetVisible(true);
                    // A Market item shows its LocalCurrencyPrice string unchanged. Other items get
                    // the shop price passed through StringUtil.FormatNumbers with "元" appended.
                    if (Item is MarketItemInfo && (Item as MarketItemInfo).Market)
                    {
                        priceText.Text = (Item as MarketItemInfo).LocalCurrencyPrice;                        
                    }
                    else
                    {
                        priceText.SetText(StringUtil.FormatNumbers(MonoBehaviorSingletonCreate<Shop>.Instance.GetItemPrice(Item)) + "元");
                    }
                }
                if (MaxedOut != null)
                {
                    MaxedOut.SetVisible(false);
                }
                if (Purchased != null)
                {
                    Purchased.SetVisible(false);
                }
                // The discount badge requires a current, unexpired sale whose itemId equals this
                // item's id. Example: discount 20 shows "20%" next to the localized "off".
                if (SalesManager.Instance != null && SalesManager.Instance.CurrentSale != null && !SalesManager.Instance.CurrentSale.HasExpired())
                {
                    if (SalesManager.Instance.CurrentSale.itemId == Item.Id)
                    {
                        if (DiscountIcon != null && PercentText != null && OffText != null)
                        {
                            DiscountIcon.SetVisible(true);
                            PercentText.Text = SalesManager.Instance.CurrentSale.discount.ToString() + "%";
							OffText.Text = GUI3DLocalization.Instance.GetText("Shop", "off", "!BAD_TEXT!");
                        }
                    }
                }
            }
            else
            {
                // Disabled items hide the button and the prices but show both currency icons.
                if (Button != null)
                {
                    Button.SetVisible(false);
                }
                if (PriceBackground != null)
                {
                    PriceBackground.SetVisible(false);
                }
                if (Price != null)
                {
                    Price.SetVisible(false);
                }
                if (HardCashPriceBackground != null)
                {
                    HardCashPriceBackground.SetVisible(false);
                }
                if (PriceBackground != null)
                {
                    PriceBackground.SetVisible(false);
                }
                if (HardCashPrice != null)
                {
                    HardCashPrice.SetVisible(false);
                }
                if (Price != null)
                {
                    Price.SetVisible(false);
                }
                if (HardCashIcon != null)
                {
                    HardCashIcon.SetVisible(true);
                }
                if (CoinIcon != null)
                {
                    CoinIcon.SetVisible(true);
                }
            }
        }
        // Upgrade markers show the bought levels out of the available ones.
        if (Item.Upgradeable > 0)
        {
            if (Upgrades != null)
            {
                // Example: Upgradeable 5 and Upgrades 2. The first loop hides indices 4, 3 and 2,
                // and the second shows 0 and 1.
                for (int i = Item.Upgradeable - 1; i >= Item.Upgrades; i--)
                {
                    Upgrades[i].SetVisible(false);
                }
                for (int i = 0; i < Item.Upgrades; i++)
                {
                    Upgrades[i].SetVisible(true);
                }
            }
            if (UpgradeContainer != null)
            {
                UpgradeContainer.SetVisible(true);
            }
            if (UpgradeCounter != null)
            {
                // The upgrade value is truncated to an int. Example: 3 with ShowCounter on shows
                // "x3", while 1 or less shows nothing.
                int value = (int)Shop.Instance.GetItemUpgradeVal(Item.Id, 0);
                if (Item.ShowCounter && value > 1)
                {
                    UpgradeCounter.Text = "x" + value;
                }
                else
                {
                    UpgradeCounter.Text = string.Empty;
                }
            }
        }
        else
        {
            // Non-upgradeable items hide every marker and the container.
            if (Upgrades != null && Upgrades.Length > 0)
            {
                for (int i = 0; i < Upgrades.Length; i++)
                {
                    Upgrades[i].SetVisible(false);
                }
            }
            if (UpgradeContainer != null)
            {
                UpgradeContainer.SetVisible(false);
            }
        }
        if (Item.Consumable == true)
        {
            if (ConsumableCount != null)
            {
                // Example: Count 98 shows "98", and any count of 99 or more shows "+".
                if (Item.Count < 99)
                {
                    ConsumableCount.Text = Item.Count.ToString();
                }
                else
                {
                    ConsumableCount.Text = "+";
                }
            }
            if (Stamp != null)
            {
                Stamp.SetVisible(true);
            }
        }
        else
        {
            if (ConsumableCount != null)
            {
                ConsumableCount.Text = string.Empty;
            }
            if (Stamp != null)
            {
                Stamp.SetVisible(false);
            }
        }
    }

    protected override void OnActivePage()
    {
        base.OnActivePage();
    }

    /// <summary>
    /// Only the icon is re-applied here. The widget states are left as they are.
    /// </summary>
    protected override void OnRefreshAssets()
    {
        if (Item == null) return;
        SetIcon();
    }

    /// <summary>
    /// Leaving the page re-applies the icon and stops the pulse, which resets the scale to one.
    /// </summary>
    protected override void OnInactivePage()
    {
        base.OnInactivePage();
        if (Item == null) return;
        SetIcon();
        DisableBlink();
    }

    /// <summary>
    /// Sets the icon picture, tint and transform. Character items read the head_ picture fields and
    /// other items read the normal ones; the rest of the steps are the same in both branches.
    /// </summary>
    private void SetIcon()
    {
        if (Item != null && Icon != null)
        {


            if (Item.Type == "Character")
            {
                // HD applies only when the quality settings report HD icons and both head_ HD
                // fields are non-empty.
                bool useHd = QualityManager.HasHDIcons() &&
                Item.head_HdPictureGroup != null && Item.head_HdPictureGroup != string.Empty &&
                Item.head_HdPictureName != null && Item.head_HdPictureName != string.Empty;

                Icon.InvertHorizontalUV = Item.InvertH;
                Icon.ObjectSize = Vector2.zero;
                GUI3DSkinType skinType;
                if (useHd && Item.head_HdPictureGroup != null && Item.head_HdPictureGroup != string.Empty && Item.head_HdPictureName != null && Item.head_HdPictureName != string.Empty)
                {
                    // The HD material is loaded with the normal skin passed alongside it and false
                    // as the third argument.
                    skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.head_HdPictureGroup, Item.head_HdPictureName);
                    GUI3DSkinType skinType2 = GUI3DGlobalParameters.Instance.GetSkinType(Item.head_PictureGroup, Item.head_PictureName);
                    GUI3DGlobalParameters.Instance.LoadHDMaterial(skinType, skinType2, false);
                }
                else
                {
                    skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.head_PictureGroup, Item.head_PictureName);
                }

                // Rotation is in degrees about the Z axis, and 0 restores the identity rotation.
                if (Item.Rotation != 0)
                {
                    Icon.transform.localRotation = Quaternion.AngleAxis(Item.Rotation, Vector3.forward);
                }
                else
                {
                    Icon.transform.localRotation = Quaternion.identity;
                }
                // Scale is a percentage applied to all three axes. Example: 80 gives 0.8, and 0
                // means unscaled.
                if (Item.Scale != 0)
                {
                    Icon.transform.localScale = new Vector3((float)Item.Scale/ 100.0f, (float)Item.Scale / 100.0f, (float)Item.Scale / 100.0f);
                }
                else
                {
                    Icon.transform.localScale = Vector3.one;
                }
                // Locked items, meaning neither enabled nor purchased, are tinted black with
                // DuplicateMaterial set to true. Others are white with it set to false.
                if (!Item.Enabled && !Item.Purchased)
                {
                    Icon.color = Color.black;
                    Icon.DuplicateMaterial = true;
                }
                else
                {
                    Icon.color = Color.white;
                    Icon.DuplicateMaterial = false;
                }
                // The material is refreshed after the colour and DuplicateMaterial flags are set.
                Icon.RefreshMaterial(skinType);
                // Position is the stored iconPosition shifted by the item's X and Y offsets.
                Vector3 pos = iconPosition;
                pos.x = pos.x + Item.OffsetX;
                pos.y = pos.y + Item.OffsetY;
                Icon.transform.localPosition = pos;
                // When a description text exists, this scale replaces the one derived from
                // Item.Scale.
                if (DesText != null)
                {
                    Vector3 scale = new Vector3(0.7f, 0.7f, 1.0f);
                    Icon.transform.localScale = scale;
                }
            }
            else
            {
                // Same HD rule as for characters, using the normal HD picture fields.
                bool useHd = QualityManager.HasHDIcons() &&
                Item.HdPictureGroup != null && Item.HdPictureGroup != string.Empty &&
                Item.HdPictureName != null && Item.HdPictureName != string.Empty;

                Icon.InvertHorizontalUV = Item.InvertH;
                Icon.ObjectSize = Vector2.zero;
                GUI3DSkinType skinType;
                if (useHd && Item.HdPictureGroup != null && Item.HdPictureGroup != string.Empty && Item.HdPictureName != null && Item.HdPictureName != string.Empty)
                {
                    skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.HdPictureGroup, Item.HdPictureName);
                    GUI3DSkinType skinType2 = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
                    GUI3DGlobalParameters.Instance.LoadHDMaterial(skinType, skinType2, false);
                }
                else
                {
                    skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
                }

                if (Item.Rotation != 0)
                {
                    Icon.transform.localRotation = Quaternion.AngleAxis(Item.Rotation, Vector3.forward);
                }
                else
                {
                    Icon.transform.localRotation = Quaternion.identity;
                }
                if (Item.Scale != 0)
                {
                    Icon.transform.localScale = new Vector3((float)Item.Scale / 100.0f, (float)Item.Scale / 100.0f, (float)Item.Scale / 100.0f);
                }
                else
                {
                    Icon.transform.localScale = Vector3.one;
                }

                if (!Item.Enabled && !Item.Purchased)
                {
                    Icon.color = Color.black;
                    Icon.DuplicateMaterial = true;
                }
                else
                {
                    Icon.color = Color.white;
                    Icon.DuplicateMaterial = false;
                }
                Icon.RefreshMaterial(skinType);
                Vector3 pos = iconPosition;
                pos.x = pos.x + Item.OffsetX;
                pos.y = pos.y + Item.OffsetY;
                Icon.transform.localPosition = pos;
                if (DesText != null)
                {
                    Vector3 scale = new Vector3(0.7f, 0.7f, 1.0f);
                    Icon.transform.localScale = scale;
                }
            }
        }

        // The tag scales are applied last, so they override both Item.Scale and the DesText scale.
        // Each Vector4 converts to the Vector3 localScale by dropping w.
        if (Item.Tag == "Snowboard" || Item.Tag == "Snowmobile")
        {
            Vector4 scale = new Vector4(0.6f, 0.6f, 1);
            Icon.transform.localScale = scale;
        }
        if (Item.Tag == "Scarf")
        {
            Vector4 scale = new Vector4(1f, 1f, 1);
            Icon.transform.localScale = scale;
        }
        if (Item.Tag == "Hat")
        {
            Vector4 scale = new Vector4(0.9f, 0.9f, 1);
            Icon.transform.localScale = scale;
        }
        if (Item.Tag == "AirMount")
        {
            Vector4 scale = new Vector4(0.6f, 0.6f, 1);
            Icon.transform.localScale = scale;
        }
    }
    /// <summary>
    /// After a buy popup, a Yes result equips or selects the item. That happens only when
    /// EquipOnBuy is set, the item is now purchased, and no mob is active outside the main menu.
    /// Refresh always runs afterwards, whatever the result.
    /// </summary>
    private void OnCloseBuyPopup(GUI3DPopupManager.PopupResult result)
    {
        if (result == GUI3DPopupManager.PopupResult.Yes)
        {
            if (Loader.GetLevel() == Loader.GetMainMenuLevelName() || !MonoBehaviorSingleton<MobMissionManager>.IsAvailable() || !MonoBehaviorSingleton<MobMissionManager>.Instance.IsMobActive)
			{
	            // Equip is tried before Select, so an item that is both equippable and selectable
	            // is only equipped.
	            if (Item.Equippable == true && EquipOnBuy == true && Item.Purchased == true)
	            {
	                Shop.Instance.Equip((ShopItemInfo)Item);
                    if (ExecuteBackTransitionOnSelect == true)
					{
                        MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(BackTransition);
					}
	            }
	            else if (Item.Selectable == true && EquipOnBuy == true && Item.Purchased == true)
	            {
	                Shop.Instance.Select((ShopItemInfo)Item);
					if (ExecuteBackTransitionOnSelect == true)
					{
                        MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(BackTransition);
					}
	            }
			}
        }
        Refresh();
    }

    private void OnCloseNotEnoughMoney(GUI3DPopupManager.PopupResult result)
    {
        // On Yes, an already active shop GUI is reused, and otherwise it is activated.
        if (result == GUI3DPopupManager.PopupResult.Yes)
        {			
            GUI3D shopGUI = null;         
            if (MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive(ShopGUI) == true)
            {
                shopGUI = (GUI3D)MonoBehaviorSingleton<GUI3DManager>.Instance.GetGUI(ShopGUI);
            }
            else
            {
                shopGUI = (GUI3D)MonoBehaviorSingleton<GUI3DManager>.Instance.Activate(ShopGUI);
            }
            // If no tab control is found under the shop GUI, the switch is skipped and only a log
            // line is written.
            GUI3DTabControl tabs = shopGUI.GetComponentInChildren<GUI3DTabControl>();
            if (tabs != null)
            {
                tabs.SwitchToTab(MoneyTab);   
            }
            else
            {
                Debug.Log("Can't find TabControl");
            }
        }
    }     
    /// <summary>
    /// Store callback. Every result closes the current popup, which is the Processing popup shown
    /// before the purchase.
    /// </summary>
    private void OnPurchase(Shop.PurchaseResult res, string error)
    {
        if (res == Shop.PurchaseResult.Success)
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);

            // Pack rewards by id. 2020 adds 50 of item 200. 2021 adds itself and seven items and
            // equips those seven. 2023 adds 30 hard cash and 2 each of four items. 2024 adds 10
            // hard cash, 18000 soft cash, 2 each of the same four items, and items 4017 and 106,
            // equipping 4017. Any other pack id grants nothing here.
            if (Item.Tag == "Pack")
            {
                if (Item.Id == 2020)
                {
                    Shop.Instance.AddItemToInventory(200, 50, true);
                }
                else if (Item.Id == 2021)
                {
                    Shop.Instance.AddItemToInventory(2021, true);
                    Shop.Instance.AddItemToInventory(21, true);
                    Shop.Instance.AddItemToInventory(4010, true);
                    Shop.Instance.AddItemToInventory(4304, true);
                    Shop.Instance.AddItemToInventory(4231, true);
                    Shop.Instance.AddItemToInventory(4501, true);
                    Shop.Instance.AddItemToInventory(4102, true);
                    Shop.Instance.AddItemToInventory(4401, true);
					
					Shop.Instance.Equip(21);
					Shop.Instance.Equip(4010);
					Shop.Instance.Equip(4304);
					Shop.Instance.Equip(4231);
					Shop.Instance.Equip(4501);
					Shop.Instance.Equip(4102);
					Shop.Instance.Equip(4401);
                }
				else if (Item.Id == 2023)
				{
                    GameDataBase<GameData>.Instance.PlayerHardCash += 30;
                    Shop.Instance.AddItemToInventory(200, 2, true);
                    Shop.Instance.AddItemToInventory(201, 2, true);
                    Shop.Instance.AddItemToInventory(203, 2, true);
                    Shop.Instance.AddItemToInventory(205, 2, true);
				}
                else if (Item.Id == 2024)
                {
                    GameDataBase<GameData>.Instance.PlayerHardCash += 10;
                    GameDataBase<GameData>.Instance.PlayerSoftCash += 18000;
                    Shop.Instance.AddItemToInventory(200, 2, true);
                    Shop.Instance.AddItemToInventory(201, 2, true);
                    Shop.Instance.AddItemToInventory(203, 2, true);
                    Shop.Instance.AddItemToInventory(205, 2, true);
                    Shop.Instance.AddItemToInventory(4017, true);
                    Shop.Instance.Equip(4017);
                    Shop.Instance.AddItemToInventory(106, true);
                }
            }
        }
        else if (res == Shop.PurchaseResult.Error)
        {
            // Errors close with No, log the raw store message, and show a generic localized
            // message in its place.
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
            Debug.LogError("Purchase failed: " + error);
            error = GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation", "!BAD_TEXT!");
            GUI3DPopupManager.Instance.ShowPopup(Error, error, GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
        }
        else
        {
            // Any other result closes quietly with No.
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        }

    }

    /// <summary>
    /// Read every frame by Update. Only EnableBlink and DisableBlink change it.
    /// </summary>
    private bool blinking;
    /// <summary>
    /// Resetting the scale to one starts the pulse from the normal size.
    /// </summary>
    public void EnableBlink()
    {
        blinking = true;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Resetting the scale leaves the entry at normal size wherever the pulse had reached.
    /// </summary>
    public void DisableBlink()
    {
        blinking = false;
        transform.localScale = Vector3.one;
    }

    public void Update()
    {
        if (blinking == true)
        {
            // The scale swings between 0.875 and 1.125. Example: at 0 s it is 0.875, and at 0.5 s
            // PingPong gives 0.25, so 1.125. One full cycle takes 1 s of unscaled real time.
            float scale = 1.0f + Mathf.PingPong(Time.realtimeSinceStartup * 0.5f, 0.25f) - 0.125f;
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }

    #region Facebook

    /// <summary>
    /// Asks the server for its date. OnFBCheckDate decides whether the post may go ahead.
    /// </summary>
    private void StartFacebook()
    {
        ServerDate.Instance.GetServerDate(new ServerDateBackEndRes(OnFBCheckDate));
    }

    private void OnFBCheckDate(System.DateTime date)
    {
        // The current time is taken as UTC to compare with the server date.
        System.DateTime now = new System.DateTime(System.DateTime.UtcNow.Ticks, System.DateTimeKind.Utc);

        // The post goes ahead when the server date is DateTime.MinValue or within 2 whole days of
        // now. Days truncates, so a gap of 2 days and 23 hours passes and a gap of 3 days does
        // not.
        if (date == System.DateTime.MinValue || Mathf.Abs((now - date).Days) <= 2)
        {
            Debug.Log("Checking if Facebook is logged in...");

            // Both login events are subscribed before LoginFacebook is called. Each handler
            // removes both, so a repeated flow does not add duplicate handlers.
            if (!SolnoLioSocial.Instance.IsFacebookLoggedIn())
            {
                Debug.Log("Facebook is not logged in...");
                SolnoLioSocial.fbLoginDidSucceedEvent += FacebookPost;
                SolnoLioSocial.fbLoginDidFailEvent += OnFacebookLoginFailed;
                Debug.Log("Showing Facebook login dialog...");
                SolnoLioSocial.Instance.LoginFacebook();
            }
            else
            {
                Debug.Log("Facebook already logged in...");
                FacebookPost();
            }
        }
        else
        {
            // Outside the allowed window the current popup is closed and a fixed English error is
            // shown.
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
            GUI3DPopupManager.Instance.ShowPopup(Error, "It's too soon to tweet now, try again later!", "Error");
        }
    }

    /// <summary>
    /// Swaps the login handlers for the request handlers, then posts a randomly chosen localized
    /// message with a random image to Facebook.
    /// </summary>
    private void FacebookPost()
    {
        SolnoLioSocial.fbLoginDidSucceedEvent -= FacebookPost;
        SolnoLioSocial.fbLoginDidFailEvent -= OnFacebookLoginFailed;
        SolnoLioSocial.fbRequestSucceededEvent += OnFacebookPost;
        SolnoLioSocial.fbRequestFailedEvent += OnFacebookPostFailed;
        Debug.Log("Posting on Facebook...");
        // Random.Range with int bounds excludes the upper bound, so the post index is 0 to 4 and
        // the image number below is 1 to 3.
        int randomPost = Random.Range(0, 5);
        string appStoreUrl = string.Empty;
        string description = string.Empty;

        // The FacebookPost localization table is loaded before reading the message.
        GUI3DLocalization.Instance.Load("FacebookPost");

        appStoreUrl = "https://play.google.com/store/apps/details?id=com.telvenia.skiingfred";
        description = GUI3DLocalization.Instance.GetText("FacebookPost", randomPost, appStoreUrl);

        int imageid = Random.Range (1, 4);
        string facebookImageUrl = "http://www.telvenia.com/skiingfred/facebookimages/skf" + imageid + ".png";

        SolnoLioSocial.Instance.PostFacebookMessage(description, "Skiing Fred",
                                    description, "Skiing Fred",
                                    facebookImageUrl, appStoreUrl);
    }

    /// <summary>
    /// A failed login removes both login handlers, closes the current popup and shows a fixed
    /// error.
    /// </summary>
    private void OnFacebookLoginFailed(string error)
    {
        SolnoLioSocial.fbLoginDidSucceedEvent -= FacebookPost;
        SolnoLioSocial.fbLoginDidFailEvent -= OnFacebookLoginFailed;

        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        GUI3DPopupManager.Instance.ShowPopup(Error, "Login to Facebook has failed...", "Error");
        Debug.Log("Login on Facebook failed...");
    }

    /// <summary>
    /// A successful post records today's local date, buys the item with OnPurchase and closes the
    /// current popup with No.
    /// </summary>
    private void OnFacebookPost()
    {
        SolnoLioSocial.requestSucceededEvent -= FacebookPost;
        SolnoLioSocial.requestFailedEvent -= OnFacebookPostFailed;

        PlayerAccount.GameData.LastFacebookDate = System.DateTime.Now.Date;
        Shop.Instance.Purchase(Item.Id, new Shop.OnPurchase(OnPurchase));
        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        Debug.Log("Posting on Facebook successful...");
    }

    /// <summary>
    /// A failed post removes both request handlers, closes the current popup and shows a fixed
    /// error.
    /// </summary>
    private void OnFacebookPostFailed(string error)
    {
        SolnoLioSocial.fbRequestSucceededEvent -= OnFacebookPost;
        SolnoLioSocial.fbRequestFailedEvent -= OnFacebookPostFailed;

        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        GUI3DPopupManager.Instance.ShowPopup(Error, "Facebook post failed...", "Error");
        Debug.Log("Posting on Facebook failed...");
    }

    #endregion
}
