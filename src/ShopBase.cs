using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The shop: the item catalogue (loaded from Resources), the player's items kept in the saved game data (owned, counts,
/// upgrades), the wallet (soft cash, hard cash), the equipped and selected items (one per slot, kept in PlayerPrefs),
/// purchases with the wallet or, for market items, through the platform's store, and the listeners told of every change.
/// A catalogue file is &lt;Items&gt; with one &lt;Item&gt; element an item, its fields as attributes.
/// </summary>
public abstract class ShopBase<T> : MonoBehaviorSingletonCreate<T> where T : ShopBase<T>
{
    /// <summary>
    /// A purchase's outcome. The callers name the one success four ways; they are one outcome.
    /// </summary>
    public enum PurchaseResult
    {
        Ok,
        Success = Ok,
        AllOk = Ok,
        Purchased = Ok,
        Error,
        Cancelled
    }

    public delegate void OnPurchase(PurchaseResult res, string error);

    /// <summary>
    /// An item bought (isPurchase) or given (AddItemToInventory), or a purchase of it that failed.
    /// </summary>
    public delegate void OnItemPurchase(ItemInfo item, bool isPurchase);

    public event OnItemPurchase PurchaseSuccessEvent;
    public event OnItemPurchase PurchaseFailedEvent;

    /// <summary>
    /// Market items skip their special popups and go to the store at once.
    /// </summary>
    public bool DebugMode = false;

    protected Dictionary<string, ItemInfo> equippedItems = new Dictionary<string, ItemInfo>();
    protected Dictionary<string, ItemInfo> selectedItems = new Dictionary<string, ItemInfo>();

    private const string EQUIP_KEY = "ShopEquipped_";
    private const string SELECT_KEY = "ShopSelected_";

    private readonly List<ItemInfo> items = new List<ItemInfo>();
    private readonly Dictionary<int, ItemInfo> itemsById = new Dictionary<int, ItemInfo>();
    private static readonly Dictionary<Type, XmlSerializer> serializers = new Dictionary<Type, XmlSerializer>();

    private ISolnoLioInApp inApp;
    private GameData gameData;

    private event Action refreshListeners;
    private event Action<ItemInfo> equipListeners;
    private event Action<ItemInfo, bool> unequipListeners;
    private event Action<ItemInfo> selectListeners;
    private event Action<ItemInfo> unselectListeners;

    protected override void Initialize()
    {
        DontDestroyOnLoad(this);
        items.Clear();
        itemsById.Clear();
        equippedItems.Clear();
        selectedItems.Clear();
        if (gameData != null)
        {
            gameData.InventoryChangeEvent -= OnInventoryChange;
        }
        gameData = PlayerAccount.GameData;
        gameData.InventoryChangeEvent += OnInventoryChange;
        OnInit();
        RefreshItems();
    }

    protected override void Destroy()
    {
        if (gameData != null)
        {
            gameData.InventoryChangeEvent -= OnInventoryChange;
        }
        if (inApp != null)
        {
            inApp.Shutdown();
        }
    }

    protected virtual void OnInit()
    {
    }

    /// <summary>
    /// Whether a catalogue item is sold here; an item that is not is left out of the catalogue.
    /// </summary>
    protected virtual bool IsItemAvailable(ItemInfo item)
    {
        return item != null;
    }

    protected virtual void OnConsumeItem(ItemInfo item)
    {
    }

    /// <summary>
    /// A store transaction reported outside a purchase (a restored one).
    /// </summary>
    protected virtual void OnTransaction(string productId, string receipt, int quantity)
    {
    }

    #region Catalogue

    /// <summary>
    /// Adds the items of a catalogue file (a TextAsset in Resources) as TI.
    /// </summary>
    protected void AddItems<TI>(string resPath) where TI : ItemInfo, new()
    {
        TextAsset asset = Resources.Load(resPath, typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Shop catalogue not found: " + resPath);
            return;
        }
        XmlSerializer serializer;
        if (!serializers.TryGetValue(typeof(TI), out serializer))
        {
            serializer = new XmlSerializer(typeof(TI), new XmlRootAttribute("Item"));
            serializers[typeof(TI)] = serializer;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(asset.text);
        foreach (XmlNode node in doc.DocumentElement.SelectNodes("Item"))
        {
            TI item = (TI)serializer.Deserialize(new XmlNodeReader(node));
            if (IsItemAvailable(item))
            {
                items.Add(item);
                itemsById[item.Id] = item;
            }
        }
    }

    public ItemInfo GetItem(int id)
    {
        ItemInfo item;
        itemsById.TryGetValue(id, out item);
        return item;
    }

    /// <summary>
    /// The catalogue's items of a type and tag (an empty one matches any), in catalogue order.
    /// </summary>
    public List<ItemInfo> GetItems(string type, string tag)
    {
        List<ItemInfo> list = new List<ItemInfo>();
        foreach (ItemInfo item in items)
        {
            if (Matches(type, item.Type) && Matches(tag, item.Tag))
            {
                list.Add(item);
            }
        }
        return list;
    }

    private static bool Matches(string wanted, string value)
    {
        return string.IsNullOrEmpty(wanted) || string.Equals(wanted, value, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Reads the player's items from the game data again and tells the refresh listeners.
    /// </summary>
    public void RefreshItems()
    {
        foreach (ItemInfo item in items)
        {
            RefreshItem(item);
        }
        if (refreshListeners != null)
        {
            refreshListeners();
        }
    }

    private void RefreshItem(ItemInfo item)
    {
        item.Count = gameData.GetItemCount(item.Id);
        item.Upgrades = gameData.GetItemUpgrades(item.Id);
        if (item.Consumable)
        {
            item.Purchased = false;
        }
        else if (item.Upgradeable > 0)
        {
            item.Purchased = item.Upgrades >= item.Upgradeable;
        }
        else
        {
            item.Purchased = gameData.IsItemPurchased(item.Id);
        }
        item.Equipped = item.Tag != null && equippedItems.ContainsKey(item.Tag) && equippedItems[item.Tag] == item;
        item.Selected = item.Tag != null && selectedItems.ContainsKey(item.Tag) && selectedItems[item.Tag] == item;
    }

    // The game data's count of an item changed: a lower count of a consumable is one used.
    private void OnInventoryChange(int id)
    {
        ItemInfo item = GetItem(id);
        if (item == null)
        {
            return;
        }
        int before = item.Count;
        RefreshItem(item);
        if (item.Consumable && item.Count < before)
        {
            OnConsumeItem(item);
        }
    }

    #endregion

    #region Money

    /// <summary>
    /// The price now: the catalogue price, less the current sale's discount when the item is on sale.
    /// </summary>
    public int GetItemPrice(ItemInfo item)
    {
        int price = item.OrigPrice;
        DailyOfferInfo sale = SalesManager.Instance.CurrentSale;
        if (sale != null && !sale.HasExpired() && sale.itemId == item.Id)
        {
            price = price * (100 - sale.discount) / 100;
        }
        return price;
    }

    /// <summary>
    /// Whether the wallet holds the item's price, in its currency.
    /// </summary>
    public bool CheckMoney(int id)
    {
        ItemInfo item = GetItem(id);
        if (item == null)
        {
            return false;
        }
        int price = GetItemPrice(item);
        return item.HardCash ? gameData.PlayerHardCash >= price : gameData.PlayerSoftCash >= price;
    }

    public bool HasPurchasedItem(int id)
    {
        ItemInfo item = GetItem(id);
        return item != null ? item.Purchased : gameData.IsItemPurchased(id);
    }

    public int GetItemUpgrades(int id)
    {
        return gameData.GetItemUpgrades(id);
    }

    /// <summary>
    /// The value of an upgradeable item at its upgrade level.
    /// </summary>
    public float GetItemUpgradeVal(int id)
    {
        return GetItemUpgradeVal(id, 0);
    }

    /// <summary>
    /// The value of an upgradeable item offset levels above its upgrade level.
    /// </summary>
    public float GetItemUpgradeVal(int id, int offset)
    {
        ItemInfo item = GetItem(id);
        return item != null ? item.GetUpgradeValue(item.Upgrades + offset) : 0f;
    }

    public bool IsAnyUpgradeAvailable(string tag, string type)
    {
        foreach (ItemInfo item in GetItems(type, tag))
        {
            if (item.Upgradeable > 0 && item.Upgrades < item.Upgradeable)
            {
                return true;
            }
        }
        return false;
    }

    // Bought with the wallet: sold here, not owned (or more can be had) and affordable.
    private bool CanBuyNow(ItemInfo item)
    {
        if (!item.Enabled || item.ComingSoon || item.Purchased || (item is MarketItemInfo && ((MarketItemInfo)item).Market))
        {
            return false;
        }
        return CheckMoney(item.Id);
    }

    /// <summary>
    /// The items of a type and tag the wallet can buy now, counting those in soft cash and/or those in hard cash.
    /// </summary>
    public int CanPurchaseItemsCount(string type, string tag, bool softCash, bool hardCash)
    {
        int count = 0;
        foreach (ItemInfo item in GetItems(type, tag))
        {
            if (((item.HardCash && hardCash) || (!item.HardCash && softCash)) && CanBuyNow(item))
            {
                count++;
            }
        }
        return count;
    }

    public bool CanPurchaseItemsSoftCash()
    {
        return CanPurchaseItemsCount(null, null, true, false) > 0;
    }

    public bool CanPurchaseItemsHardCash()
    {
        return CanPurchaseItemsCount(null, null, false, true) > 0;
    }

    #endregion

    #region Inventory

    public void AddItemToInventory(int id, bool sendEvents)
    {
        AddItemToInventory(id, 1, sendEvents);
    }

    /// <summary>
    /// Gives the player an item: count more of a consumable, count more upgrades of an upgradeable item (up to its
    /// last), or the item itself. With sendEvents the listeners are told (PurchaseSuccessEvent, not as a purchase).
    /// </summary>
    public void AddItemToInventory(int id, int count, bool sendEvents)
    {
        ItemInfo item = GetItem(id);
        if (item == null)
        {
            Debug.LogWarning("Shop: no item " + id);
            return;
        }
        Give(item, count);
        gameData.Save();
        if (sendEvents)
        {
            RefreshItems();
            if (PurchaseSuccessEvent != null)
            {
                PurchaseSuccessEvent(item, false);
            }
        }
    }

    private void Give(ItemInfo item, int count)
    {
        int upgrades = gameData.GetItemUpgrades(item.Id);
        int owned = gameData.GetItemCount(item.Id);
        if (item.Consumable)
        {
            gameData.PurchaseItem(item.Id, upgrades, owned + count);
        }
        else if (item.Upgradeable > 0)
        {
            gameData.PurchaseItem(item.Id, Mathf.Min(upgrades + count, item.Upgradeable), owned);
        }
        else
        {
            gameData.PurchaseItem(item.Id, upgrades, owned);
        }
    }

    #endregion

    #region Purchase

    public bool Purchase(int id)
    {
        return Purchase(id, null);
    }

    /// <summary>
    /// Buys an item: a market item through the store (the answer comes later, through cb), any other with the wallet,
    /// at once (a consumable's pack, one upgrade, or the item). False when the purchase can't be made: no such item,
    /// owned already, not enough money, or no store.
    /// </summary>
    public bool Purchase(int id, OnPurchase cb)
    {
        ItemInfo item = GetItem(id);
        if (item == null)
        {
            if (cb != null)
            {
                cb(PurchaseResult.Error, "No item " + id);
            }
            return false;
        }
        if (item is MarketItemInfo && ((MarketItemInfo)item).Market)
        {
            return PurchaseInStore((MarketItemInfo)item, cb);
        }
        if (item.Purchased || !CheckMoney(id))
        {
            Failed(item, cb, PurchaseResult.Error, item.Purchased ? "Already owned" : "Not enough money");
            return false;
        }
        int price = GetItemPrice(item);
        if (item.HardCash)
        {
            gameData.PlayerHardCash -= price;
        }
        else
        {
            gameData.PlayerSoftCash -= price;
        }
        Give(item, item.Consumable ? item.PackCount : 1);
        Bought(item, cb);
        return true;
    }

    private bool PurchaseInStore(MarketItemInfo item, OnPurchase cb)
    {
        if (inApp == null || !inApp.CanMakePayments())
        {
            Failed(item, cb, PurchaseResult.Error, "The store is not available");
            return false;
        }
        inApp.Buy(item.Id.ToString(), 1,
            delegate(string productId, string receipt, int quantity)
            {
                // A cash pack pays its cash; anything else sold in the store is the player's from now on.
                if (item.PackCount > 0)
                {
                    if (item.HardCash)
                    {
                        gameData.PlayerHardCash += item.PackCount * Mathf.Max(quantity, 1);
                    }
                    else
                    {
                        gameData.PlayerSoftCash += item.PackCount * Mathf.Max(quantity, 1);
                    }
                }
                else
                {
                    Give(item, 1);
                }
                Bought(item, cb);
            },
            delegate(string error) { Failed(item, cb, PurchaseResult.Error, error); },
            delegate(string error) { Failed(item, cb, PurchaseResult.Cancelled, error); });
        return true;
    }

    private void Bought(ItemInfo item, OnPurchase cb)
    {
        gameData.Save();
        RefreshItems();
        if (PurchaseSuccessEvent != null)
        {
            PurchaseSuccessEvent(item, true);
        }
        if (cb != null)
        {
            cb(PurchaseResult.Ok, string.Empty);
        }
    }

    private void Failed(ItemInfo item, OnPurchase cb, PurchaseResult result, string error)
    {
        if (PurchaseFailedEvent != null)
        {
            PurchaseFailedEvent(item, true);
        }
        if (cb != null)
        {
            cb(result, error);
        }
    }

    #endregion

    #region Store

    /// <summary>
    /// Opens the platform's store: the App Store on iOS, the Windows stores, BlackBerry World, and on Android (this
    /// build, and any other platform) the China build's store.
    /// </summary>
    public void InitSolnoLioInApp(string publicKey)
    {
        if (inApp != null)
        {
            return;
        }
        switch (Application.platform)
        {
        case RuntimePlatform.IPhonePlayer:
            inApp = new SolnoLioInAppiOS();
            break;
        case RuntimePlatform.WP8Player:
            inApp = new SolnoLioInAppWP8();
            break;
        case RuntimePlatform.MetroPlayerARM:
        case RuntimePlatform.MetroPlayerX64:
        case RuntimePlatform.MetroPlayerX86:
            inApp = new SolnoLioInAppWin8();
            break;
        case RuntimePlatform.BB10Player:
            inApp = new SolnoLioInAppBlackBerry();
            break;
        default:
            inApp = new SolnoLioInAppChina_CS();
            break;
        }
        inApp.Init(publicKey);
    }

    /// <summary>
    /// Asks the store for the earlier purchases; each comes back through OnTransaction.
    /// </summary>
    public void RestoreTransactions(ISolnoLioInAppRestoreSuccess onSuccess, ISolnoLioInAppOnError onError)
    {
        if (inApp == null)
        {
            if (onError != null)
            {
                onError("The store is not available");
            }
            return;
        }
        inApp.RestoreTransactions(onSuccess, onError, OnTransaction);
    }

    #endregion

    #region Equip and select

    /// <summary>
    /// The item kept as equipped in a slot, while the player has it (owned or free).
    /// </summary>
    protected ItemInfo LoadCurrentEquip(string slot)
    {
        return Owned(GetItem(PlayerPrefsWrapper.GetInt(EQUIP_KEY + slot, -1)));
    }

    protected ItemInfo LoadCurrentSelect(string slot)
    {
        return Owned(GetItem(PlayerPrefsWrapper.GetInt(SELECT_KEY + slot, -1)));
    }

    private ItemInfo Owned(ItemInfo item)
    {
        return item != null && (item.Purchased || gameData.IsItemPurchased(item.Id) || GetItemPrice(item) == 0) ? item : null;
    }

    public void Equip(int id)
    {
        ItemInfo item = GetItem(id);
        if (item != null)
        {
            Equip(item);
        }
    }

    /// <summary>
    /// Equips an item in its slot (its tag), in place of the one there.
    /// </summary>
    public void Equip(ShopItemInfo shopItem)
    {
        ItemInfo item = (ItemInfo)shopItem;
        string slot = item.Tag;
        ItemInfo previous;
        if (equippedItems.TryGetValue(slot, out previous) && previous != item)
        {
            previous.Equipped = false;
            if (unequipListeners != null)
            {
                unequipListeners(previous, true);
            }
        }
        equippedItems[slot] = item;
        item.Equipped = true;
        PlayerPrefsWrapper.SetInt(EQUIP_KEY + slot, item.Id);
        if (equipListeners != null)
        {
            equipListeners(item);
        }
    }

    public void Unequip(ShopItemInfo shopItem)
    {
        ItemInfo item = (ItemInfo)shopItem;
        ItemInfo current;
        if (!equippedItems.TryGetValue(item.Tag, out current) || current != item)
        {
            return;
        }
        equippedItems.Remove(item.Tag);
        item.Equipped = false;
        PlayerPrefsWrapper.SetInt(EQUIP_KEY + item.Tag, -1);
        if (unequipListeners != null)
        {
            unequipListeners(item, false);
        }
    }

    public void Select(int id)
    {
        ItemInfo item = GetItem(id);
        if (item != null)
        {
            Select(item);
        }
    }

    /// <summary>
    /// Selects an item for its selection (its tag), in place of the one selected.
    /// </summary>
    public void Select(ShopItemInfo shopItem)
    {
        ItemInfo item = (ItemInfo)shopItem;
        string slot = item.Tag;
        ItemInfo previous;
        if (selectedItems.TryGetValue(slot, out previous) && previous != item)
        {
            previous.Selected = false;
            if (unselectListeners != null)
            {
                unselectListeners(previous);
            }
        }
        selectedItems[slot] = item;
        item.Selected = true;
        PlayerPrefsWrapper.SetInt(SELECT_KEY + slot, item.Id);
        if (selectListeners != null)
        {
            selectListeners(item);
        }
    }

    public void Unselect(ShopItemInfo shopItem)
    {
        ItemInfo item = (ItemInfo)shopItem;
        ItemInfo current;
        if (!selectedItems.TryGetValue(item.Tag, out current) || current != item)
        {
            return;
        }
        selectedItems.Remove(item.Tag);
        item.Selected = false;
        PlayerPrefsWrapper.SetInt(SELECT_KEY + item.Tag, -1);
        if (unselectListeners != null)
        {
            unselectListeners(item);
        }
    }

    #endregion

    #region Listeners

    public void AddRefreshEventListener(Action listener)
    {
        refreshListeners += listener;
    }

    public void RemoveRefreshEventListener(Action listener)
    {
        refreshListeners -= listener;
    }

    public void AddEquipEventListener(Action<ItemInfo> listener)
    {
        equipListeners += listener;
    }

    public void RemoveEquipEventListener(Action<ItemInfo> listener)
    {
        equipListeners -= listener;
    }

    public void AddUnequipEventListener(Action<ItemInfo, bool> listener)
    {
        unequipListeners += listener;
    }

    public void RemoveUnequipEventListener(Action<ItemInfo, bool> listener)
    {
        unequipListeners -= listener;
    }

    public void AddSelectEventListener(Action<ItemInfo> listener)
    {
        selectListeners += listener;
    }

    public void RemoveSelectEventListener(Action<ItemInfo> listener)
    {
        selectListeners -= listener;
    }

    public void AddUnselectEventListener(Action<ItemInfo> listener)
    {
        unselectListeners += listener;
    }

    public void RemoveUnselectEventListener(Action<ItemInfo> listener)
    {
        unselectListeners -= listener;
    }

    #endregion
}
