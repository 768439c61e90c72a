using System;
using UnityEngine;

/// <summary>
/// Mission which lives in game events.
/// </summary>
public class MissionShop : Mission
{
    /// <summary>
    /// Type of the mission.
    /// </summary>
    public MissionShopType missionType;

    /// <summary>
    /// if the user can only spend softCash
    /// </summary>
    public bool onlySoftCash;

    /// <summary>
    /// if the user can only spend hardCash
    /// </summary>
    public bool onlyHardCash;

    /// <summary>
    /// shop item id
    /// </summary>
    public string shopItemId = string.Empty;

    /// <summary>
    /// shop item tag
    /// </summary>
    public string shopItemTag = string.Empty;

    /// <summary>
    /// shop item type
    /// </summary>
    public string shopItemType = string.Empty;

    /// <summary>
    /// The minimum player level.
    /// </summary>    
    public string minPlayerLevel;

    /// <summary>
    /// Called when the mission is initiated.
    /// </summary>
    protected override void OnInit()
    {

    }

    /// <summary>
    /// Adds the listeners for each mission.
    /// </summary>
    protected override void AddListeners()
    {
        //check for each mission type and add listeners if needed
        switch (missionType)
        {
            case MissionShopType.Buy:
                {
                    // Buy, SpendCash and MaxOutUpgrade all listen to "shopitembought"; the mission
                    // type decides which handler counts it.
                    AddListener("shopitembought", (OnGameEvent)OnItemBoughtBuyEvent);
                    break;
                }

            case MissionShopType.SpendCash:
                {
                    AddListener("shopitembought", (OnGameEvent)OnItemBoughtSpendCashEvent);
                    // Resurrect costs count toward SpendCash too, but only through the separate
                    // filter in OnResurrectUsedSpendCashEvent.
                    AddListener("resurrectused", (OnGameEvent)OnResurrectUsedSpendCashEvent);
                    break;
                }

            case MissionShopType.MaxOutUpgrade:
                {
                    AddListener("shopitembought", (OnGameEvent)OnItemBoughtMaxOutUpgradeEvent);
                    break;
                }

            case MissionShopType.Consume:
                {
                    AddListener("shopitemconsumed", (OnGameEvent)OnItemConsumedEvent);
                    break;
                }

            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// A mission item consumed event has taken place (consume shield)
    /// </summary>
    private void OnItemConsumedEvent(object sender, GameEvent e)
    {
        ShopItemEvent missionevent = (ShopItemEvent)e;
        if (ValidateCommonRequirements(missionevent.shopItem))
        {
            IncreaseProgress(1);
        }
    }

    /// <summary>
    /// A mission item bought event has taken place (buy shield)
    /// </summary>
    private void OnItemBoughtBuyEvent(object sender, GameEvent e)
    {
        ShopItemEvent missionevent = (ShopItemEvent)e;
        if (ValidateCommonRequirements(missionevent.shopItem))
        {
            IncreaseProgress(1);
        }
    }

    /// <summary>
    /// A mission item bought event has taken place (max upgrade)
    /// </summary>
    private void OnItemBoughtMaxOutUpgradeEvent(object sender, GameEvent e)
    {
        ShopItemEvent missionevent = (ShopItemEvent)e;
        if (ValidateCommonRequirements(missionevent.shopItem))
        {
            // Counts only when the bought item has upgrades and is now at the cap; an item with
            // Upgradeable 0 never counts.
            if (missionevent.shopItem.Upgradeable > 0 && missionevent.shopItem.Upgrades >= missionevent.shopItem.Upgradeable)
            {
                IncreaseProgress(1);
            }
        }
    }

    /// <summary>
    /// A mission item bought event has taken place (spend all hard cash)
    /// </summary>
    private void OnItemBoughtSpendCashEvent(object sender, GameEvent e)
    {
        ShopItemEvent missionevent = (ShopItemEvent)e;
        if (ValidateCommonRequirements(missionevent.shopItem))
        {
            // Progress is the shop price at the time of the event, so a mission target here is an
            // amount of cash, not a number of purchases.
            IncreaseProgress(GetPriceFromShopItem(missionevent.shopItem));
        }
    }

    /// <summary>
    /// A mission used resurrect event has taken place (spend all hard cash)
    /// </summary>
    private void OnResurrectUsedSpendCashEvent(object sender, GameEvent e)
    {
        // Reads the avatar directly, so this handler expects to run while an avatar exists.
        int resurrectionPrice = (int)CharHelper.GetAvatar().inventory.GetResurrectCost();

        // A resurrect is not a shop item, so it counts only for missions with no item filter that
        // accept hard cash.
        if (string.IsNullOrEmpty(shopItemId) && string.IsNullOrEmpty(shopItemTag) && string.IsNullOrEmpty(shopItemType) && !onlySoftCash)
        {
            IncreaseProgress(resurrectionPrice);
        }
    }

    /// <summary>
    /// Validates that the player can make progress in this mission.
    /// </summary>
    private bool ValidateCommonRequirements(ItemInfo shopItem)
    {
        return ValidateStringParameter(shopItemId, shopItem.Id.ToString()) && ValidateStringParameter(shopItemTag, shopItem.Tag) && ValidateStringParameter(shopItemType, shopItem.Type) && ValidateCashType(shopItem);
    }

    /// <summary>
    /// Validates the type of the cash.
    /// </summary>
    private bool ValidateCashType(ItemInfo shopItem)
    {
        // onlySoftCash wins if both flags are set.
        if (onlySoftCash)
        {
            return !shopItem.HardCash;
        }
        else if (onlyHardCash)
        {
            return shopItem.HardCash;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Validates a string parameter
    /// </summary>
    private bool ValidateStringParameter(string parameter, string value)
    {
        return string.IsNullOrEmpty(parameter) || string.Equals(parameter, value, StringComparison.CurrentCultureIgnoreCase);
    }

    /// <summary>
    /// Gets the price from shop item.
    /// </summary>
    private int GetPriceFromShopItem(ItemInfo shopItem)
    {
        return Shop.Instance.GetItemPrice(shopItem);
    }

    /// <summary>
    /// Method called before the progress is taken from the player.
    /// Overrides the realtime progress.
    /// </summary>
    protected override int OnGetProgressRealTime()
    {
        return base.OnGetProgressRealTime();
    }

    protected override bool OnCanBeActivated(int iteration, int difficulty)
    {
        return ValidatePlayerLevel(minPlayerLevel);
    }

    /// <summary>
    /// Validates the player level.
    /// </summary>
    private bool ValidatePlayerLevel(string level)
    {
        int levelInt;
        if (!string.IsNullOrEmpty(level) && int.TryParse(level, out levelInt))
        {
            return (PlayerAccount.GameData.Level >= levelInt);
        }
        else
        {
            return true;
        }
    }

    protected override bool OnValidateRequirements()
    {
        return base.OnValidateRequirements();
    }

    /// <summary>
    /// Method called when mission reset is called to check if we should not reset because mission is already completed
    /// </summary>
    protected override bool OnAlreadyCompleted()
    {
        switch (missionType)
        {
            case MissionShopType.Buy:
                if (!string.IsNullOrEmpty(shopItemId))
                {
                    int parameterInt;
                    if (int.TryParse(shopItemId, out parameterInt))
                    {
                        // A Buy mission for a specific item counts as already done once that item
                        // is owned, so a reset does not offer it again.
                        return Shop.Instance.HasPurchasedItem(parameterInt);
                    }

                }
                else
                {
                    //special case, if upgrade, only reset if there is no next upgrade available
                    if (String.Equals(shopItemTag, "Skill") && String.Equals(shopItemType, "Upgrade"))
                    {
                        // A skill-upgrade Buy mission counts as done only when no further upgrade
                        // of that tag and type is left.
                        return !Shop.Instance.IsAnyUpgradeAvailable(shopItemTag, shopItemType);
                    }
                }

                break;
            case MissionShopType.MaxOutUpgrade:
                {
                    return !Shop.Instance.IsAnyUpgradeAvailable(shopItemTag, shopItemType);
                }
        }

        // Other mission types are never treated as already completed.
        return false;
    }

    /// <summary>
    /// Replaces the wildcards in the mission name.
    /// </summary>
    public override string ReplaceWildcardsInName(string name)
    {
        return base.ReplaceWildcardsInName(name);
    }
}
