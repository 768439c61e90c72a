/*
 * A page-slider entry for a shop item that shows the item's price and handles taps. A tap on an
 * owned item equips it and goes back; a tap on an unowned item opens a buy popup with the price.
 * Confirming that popup either buys with in-game money or, for MarketItemInfo items, shows a
 * processing popup and waits for the shop's purchase callback, which closes it and may show an
 * error. When money is short, a second popup can lead to the shop GUI, switched to its money tab
 * once the transition ends.
 */
using UnityEngine;

public class AvatarItem : PageSliderItem
{
    public GUI3DObject CoinIcon;
    public GUI3DText Price;
    public GUI3DObject PriceContainer;

    /// <summary>
    /// The GUI name passed to GetGUI and the tab name switched to after the GoShop transition.
    /// </summary>
    public string ShopGUI;
    public string MoneyTab;
    public string ItemInfoPopup;

    /// <summary>
    /// Popup names passed to ShowPopup at each step of the purchase flow.
    /// </summary>
    public string BuyPopup;
    public string NotEnoughMoneyPopup;
    public string Processing;
    public string Error;

    private OnGUIActivated onGuiActive;

    public override void Create(ItemInfo item,GUI3DPageSlider pageSlider)
    {
        base.Create(item, pageSlider);
        // Refresh runs right after creation, so the price parts match the item's owned state from
        // the start.
        this.Refresh();
    }

    protected override void OnRelease(GUI3DOnReleaseEvent evt)
    {
        if (base.Item.Purchased)
        {
            MonoBehaviorSingletonCreate<Shop>.Instance.Equip(base.Item.Id);
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("Back", false);
        }
        else
        {
            GUI3DSkinType skinType = GUI3DGlobalParameters.Instance.GetSkinType(Item.PictureGroup, Item.PictureName);
            // OnCloseBuyPopup receives the player's answer when this popup closes.
            GUI3DPopupManager.Instance.ShowPopup(this.BuyPopup, Item.Description,Item.Name, skinType,new GUI3DPopupManager.OnCloseCallback(this.OnCloseBuyPopup));
            // The price is filled in after ShowPopup, on the popup it just made current, and only
            // if that popup carries a BuyPopup component.
            if (GUI3DPopupManager.Instance.CurrentPopup != null)
            {
                BuyPopup component = GUI3DPopupManager.Instance.CurrentPopup.GetComponent<BuyPopup>();
                if (component != null)
                {
                    component.Price.SetText(StringUtil.FormatNumbers(MonoBehaviorSingletonCreate<Shop>.Instance.GetItemPrice(Item)));
                }
            }
        }
    }

    public override void OnPurchase()
    {
        // Redraws the price state, so a bought item drops its price display.
        this.Refresh();
    }

    public override void Refresh()
    {
        // Example: an unowned item priced 0 counts as free and hides the price, coin icon and
        // container. An unowned item priced 1500 shows all three, with the price formatted by
        // StringUtil.
        if (base.Item.Purchased || (MonoBehaviorSingletonCreate<Shop>.Instance.GetItemPrice(Item) == 0))
        {
            if (this.Price != null)
            {
                this.Price.SetVisible(false);
            }
            if (this.CoinIcon != null)
            {
                this.CoinIcon.SetVisible(false);
            }
            if (this.PriceContainer != null)
            {
                this.PriceContainer.SetVisible(false);
            }
        }
        else
        {
            if (this.Price != null)
            {
                this.Price.SetVisible(true);
                this.Price.SetText(StringUtil.FormatNumbers(MonoBehaviorSingletonCreate<Shop>.Instance.GetItemPrice(Item)));
            }
            if (this.CoinIcon != null)
            {
                this.CoinIcon.SetVisible(true);
            }
            if (this.PriceContainer != null)
            {
                this.PriceContainer.SetVisible(true);
            }
        }
    }

    private void OnCloseBuyPopup(GUI3DPopupManager.PopupResult result)
    {
        if (result == GUI3DPopupManager.PopupResult.Yes)
        {
            if (!(Item is MarketItemInfo))//是否不是从商城打开?
            {
                // CheckMoney gates the local Purchase; without enough money, the not-enough-money
                // popup is shown instead.
                if (MonoBehaviorSingletonCreate<Shop>.Instance.CheckMoney(Item.Id))
                {
                    MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(Item.Id);
                }
                else
                {
                    GUI3DPopupManager.Instance.ShowPopup(NotEnoughMoneyPopup, new GUI3DPopupManager.OnCloseCallback(this.OnCloseNotEnoughMoney));
                }
            }
            else
            {
                // The processing popup stays up until OnPurchase closes it; if Purchase returns
                // false at once, the not-enough-money popup is shown.
                GUI3DPopupManager.Instance.ShowPopup(Processing);
                if (!MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(Item.Id, new ShopBase<Shop>.OnPurchase(this.OnPurchase)))
                {
                    GUI3DPopupManager.Instance.ShowPopup(NotEnoughMoneyPopup, new GUI3DPopupManager.OnCloseCallback(this.OnCloseNotEnoughMoney));
                }
            }
        }
    }

    private void OnCloseNotEnoughMoney(GUI3DPopupManager.PopupResult result)
    {
        if (result == GUI3DPopupManager.PopupResult.Yes)
        {
            // OnShopActive runs when the GoShop transition finishes, so the shop GUI exists before
            // its tab is switched.
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoShop", new GUI3DTransitionManager.OnTransitionExecEnd(this.OnShopActive),false);
        }
    }

    private void OnShopActive(bool res)
    {
        GUI3D gui = null;
        gui = MonoBehaviorSingleton<GUI3DManager>.Instance.GetGUI(ShopGUI);
        // Only the first GUI3DTabControl under the shop GUI is used.
        GUI3DTabControl componentInChildren = gui.GetComponentInChildren<GUI3DTabControl>();
        if (componentInChildren != null)
        {
            componentInChildren.SwitchToTab(this.MoneyTab);
        }
        else
        {
            Debug.Log("Can't find TabControl");
        }
    }

    private void OnPurchase(ShopBase<Shop>.PurchaseResult res, string error)
    {
        // Success closes the processing popup with Yes. Error closes it with No and replaces the
        // shop's error text with a localized message. Any other result just closes it with No.
        if (res == ShopBase<Shop>.PurchaseResult.Success)
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
        }
        else if (res == ShopBase<Shop>.PurchaseResult.Error)
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
            error = GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation", "!BAD_TEXT!");
            GUI3DPopupManager.Instance.ShowPopup(Error, error, GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
        }
        else
        {
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
        }
    }

    private delegate void OnGUIActivated();
}
