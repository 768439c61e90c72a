/*
 * Fills a mission popup from the Mission passed as its first parameter. When the player answers
 * Yes to a shop mission during a run, it switches to the shop and opens the matching tab. OnEnable
 * fills the title and text and subscribes OnClose, and OnDisable removes that handler. The chosen
 * tab and item are kept in fields because they are only read later, in the callback that runs when
 * the shop transition ends.
 */
using UnityEngine;

public class MissionTagPopup : MonoBehaviour
{
	// Member references
	private GUI3DPopup popup;
	private Mission mission;
	private ShopGUI.ShopTab shopTab = ShopGUI.ShopTab.None;
	/// <summary>
	/// -1 means no item is preselected; only item 109 sets a real id.
	/// </summary>
	private int shopItemId = -1;

	// ----------------------------------
	
	void OnEnable()
	{
		if (popup == null)
			popup = GetComponent<GUI3DPopup>();
		
		if ((popup != null) && (popup.Params != null) && (popup.Params.Length >= 1))
		{
			mission = popup.Params[0] as Mission;
			if (mission != null)
			{
				if (popup.Title != null)
					popup.Title.Text = mission.ReplaceWildcardsInName(mission.GetName());

				if (popup.TextField != null)
				{
					if (mission.HasTag())
						popup.TextField.Text = mission.GetTagDescription();
				}
			}
			
			popup.CloseEvent += OnClose;
		}
	}

	void OnDisable()
	{		
		if (popup == null)
			popup = GetComponent<GUI3DPopup>();
		
		popup.CloseEvent -= OnClose;
	}
	
	private void OnClose(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes)
		{
			if (mission is MissionShop && SceneUtils.IsCurrentSceneInGame())
			{
				MissionShop missionshop = (MissionShop)mission;
				shopTab = ShopGUI.ShopTab.None;
				shopItemId = -1;
				
				switch(missionshop.missionType)
				{
					case MissionShopType.Buy:
					{
						// Item 109 is matched by its string id and opens Upgrades with that item
						// preselected. Other upgrades open Upgrades with nothing selected, and any
						// other bought item opens Characters.
						if (missionshop.shopItemId == 109.ToString())
						{
							shopTab = ShopGUI.ShopTab.Upgrades;
							shopItemId = 109;
						}
						else if (missionshop.shopItemType == "Upgrade")
						{
							shopTab = ShopGUI.ShopTab.Upgrades;
						}
						else
						{
							shopTab = ShopGUI.ShopTab.Characters;
						}
						break;
					}
					
					case MissionShopType.SpendCash:
					{
						shopTab = ShopGUI.ShopTab.Characters;
						break;
					}
					
					case MissionShopType.MaxOutUpgrade:
					{
						shopTab = ShopGUI.ShopTab.Upgrades;
						break;
					}
				}
				
				// Mission types without a case leave the tab as None, so no transition happens.
				if (shopTab != ShopGUI.ShopTab.None)
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoShop", OnShopTransitionEndSwitchToShopTab, false);
				}
			}
		}
	}
	
	void OnShopTransitionEndSwitchToShopTab(bool res)
	{
		// The tab is opened only if the transition succeeded and a ShopGUI instance exists.
		if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
			MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(shopTab, shopItemId);
	}
}
