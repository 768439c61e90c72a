/*
 * Drives the shop's tab control. ShowTab switches to the tab for an enum value and can then jump
 * the active tab's page slider to the page holding a given item and make that item blink. The two
 * ShowTabWithSomethingToBuy methods check tabs in a fixed order and open the first one with a
 * purchasable item for the chosen currency. Counts come from an AvailableItems component inside
 * each tab, and tabs without one count as zero.
 */
using System;
using UnityEngine;



/*
 * 
 * GUI3D component for shop. 
 * Just put it in GUI3D and link your tabs.
 *
 */

public class ShopGUI : MonoBehaviorSingletonGUI3D<ShopGUI> 
{
	public enum ShopTab
	{
		/// <summary>
		/// None matches no case in ShowTab, so the tab is left unchanged.
		/// </summary>
		None = -1,
		Characters,
		Mounts,
		Upgrades,
		Boosts,
		Worlds
	}
	
	public GUI3DTabControl tabControl;
	
	public GUI3DTab tabCharacters;
	public GUI3DTab tabMounts;
	public GUI3DTab tabUpgrades;
	public GUI3DTab tabBoosts;
	public GUI3DTab tabWorlds;
	
	public void ShowTab(ShopTab tab, int shopItemIdToShow = -1)
    {
		switch (tab)
		{
			case ShopTab.Characters:
				tabControl.SwitchToTab(tabCharacters.name);
				break;
			case ShopTab.Mounts:
				tabControl.SwitchToTab(tabMounts.name);
				break;
			case ShopTab.Upgrades:
				tabControl.SwitchToTab(tabUpgrades.name);
				break;
			case ShopTab.Boosts:
				tabControl.SwitchToTab(tabBoosts.name);
				break;
			case ShopTab.Worlds:
				tabControl.SwitchToTab(tabWorlds.name);
				break;
		}

		// Runs after the switch because it searches the now active tab; with None, it searches
		// whichever tab was already open.
		if (shopItemIdToShow != -1)
		{
			ShopPageSlider slider = tabControl.ActiveTab.Content.GetComponentInChildren<ShopPageSlider>();
			ItemInfo item = Shop.Instance.GetItem(shopItemIdToShow);
			if (slider != null && item != null)
			{
				int pageNumber = slider.GetItemPageNumber(item);
				// A negative page number means the slider does not hold the item, so nothing
				// changes.
				if (pageNumber >= 0)
				{
					slider.CurrentPage = pageNumber;
					GUI3DPooledPageSliderItem<ItemInfo, ShopPage> guiItem = slider.GetItemGuiObject(item);
					// Only ShopItem GUI objects can blink; other item types are just scrolled to.
					if (guiItem is ShopItem)
					{
						ShopItem shopGuiItem = (ShopItem)guiItem;
						shopGuiItem.EnableBlink();
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Counts only soft-cash purchases, and checks characters, mounts, upgrades, boosts and then
	/// worlds. If no tab has one, the current tab stays.
	/// </summary>
	public void ShowTabWithSomethingToBuyInSkullies()
	{
		if (GetItemsCountAvailableInTab(tabCharacters, true, false) > 0)
			tabControl.SwitchToTab(tabCharacters.name);
		else if (GetItemsCountAvailableInTab(tabMounts, true, false) > 0)
			tabControl.SwitchToTab(tabMounts.name);
		else if (GetItemsCountAvailableInTab(tabUpgrades, true, false) > 0)
			tabControl.SwitchToTab(tabUpgrades.name);
		else if (GetItemsCountAvailableInTab(tabBoosts, true, false) > 0)
			tabControl.SwitchToTab(tabBoosts.name);
		else if (GetItemsCountAvailableInTab(tabWorlds, true, false) > 0)
			tabControl.SwitchToTab(tabWorlds.name);
	}
	
	/// <summary>
	/// Same order as above, but counts only hard-cash purchases.
	/// </summary>
	public void ShowTabWithSomethingToBuyInBucks()
	{
		if (GetItemsCountAvailableInTab(tabCharacters, false, true) > 0)
			tabControl.SwitchToTab(tabCharacters.name);
		else if (GetItemsCountAvailableInTab(tabMounts, false, true) > 0)
			tabControl.SwitchToTab(tabMounts.name);
		else if (GetItemsCountAvailableInTab(tabUpgrades, false, true) > 0)
			tabControl.SwitchToTab(tabUpgrades.name);
		else if (GetItemsCountAvailableInTab(tabBoosts, false, true) > 0)
			tabControl.SwitchToTab(tabBoosts.name);
		else if (GetItemsCountAvailableInTab(tabWorlds, false, true) > 0)
			tabControl.SwitchToTab(tabWorlds.name);
	}
	
	int GetItemsCountAvailableInTab(GUI3DTab tab, bool includeSoftCash, bool includeHardCash)
	{
		AvailableItems availableItems = tab.GetComponentInChildren<AvailableItems>();
		// Uses Unity's object truth test, so a missing or destroyed component gives 0.
		if (availableItems)
			return Shop.Instance.CanPurchaseItemsCount(availableItems.Type, availableItems.Tag, includeSoftCash, includeHardCash);
		else
			return 0;
	}
}
