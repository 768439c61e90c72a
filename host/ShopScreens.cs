using UnityEngine;

namespace Host
{
	/// <summary>
	/// The shop's part of the main menu, under the menu's GUI root: the menu's "Shop" button, the "Shop" screen (state "Shop",
	/// from the menu by "GoShop", back by "Back") with its tabs, each a page slider of the shop's cards (ShopItem) with its
	/// page buttons and page dots, the daily offer button and its sale panel, the special gift button, the redeem-code
	/// button and the wallet (PlayerSkullies: skullies and bucks); the "Preferences" screen before a run (state "Preferences",
	/// from the shop by "GoPreferences": the character, the bonuses and the three consumables); the popups they open; and the
	/// store plug-in's receiver (LihuiInAppAndroidManager).
	/// </summary>
	public static class ShopScreens
	{
		public const string CardPrefab = "Shop/ShopItem";

		// The tabs: name, caption, the item type it offers.
		private static readonly string[][] tabs =
		{
			new[] { "Characters", "Characters", "Character" },
			new[] { "Mounts", "Gear", "Gear" },
			new[] { "Upgrades", "Upgrades", "Upgrade" },
			new[] { "Boosts", "Boosts", "Boost" },
			new[] { "Worlds", "Worlds", "World" },
			new[] { "Money", "Money", "Bucks" },
		};

		public static void AddMainMenu(GameObject root, GameObject menu, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Shop", "Shop"));
			flow.States.Add(MenuScenes.State("Preferences", "Preferences"));
			flow.Transitions.Add(MenuScenes.Move("", "GoShop", "Shop"));
			flow.Transitions.Add(MenuScenes.Move("Shop", "Back", Loader.GetMainMenuLevelName()));
			flow.Transitions.Add(MenuScenes.Move("Shop", "GoPreferences", "Preferences"));
			flow.Transitions.Add(MenuScenes.Move("Preferences", "Back", "Shop"));

			new GameObject("LihuiInAppAndroidManager").AddComponent<LihuiInAppAndroidManager>();
			RegisterCard();
			MenuScenes.Button(menu, "ShopButton", "Shop", 780, 100, "GoShop");
			GameObject shop = AddShop(root);
			AddDailyOffer(shop);
			GUI3DButton gift = MenuScenes.Button(shop, "GiftButton", "Gift", 290, 60, "");
			gift.ObjectSize = new Vector2(140, 60);
			gift.gameObject.AddComponent<SpecialGiftButton>().SpecialGiftBtn = gift;
			GUI3DButton redeem = MenuScenes.Button(shop, "RedeemButton", "Redeem code", 460, 60, "");
			redeem.ObjectSize = new Vector2(180, 60);
			redeem.gameObject.AddComponent<Cdkey>().CdkeyBtn = redeem;
			MenuScenes.Button(shop, "PreferencesButton", "Before the run", 110, 60, "GoPreferences").ObjectSize = new Vector2(180, 60);
			AddPreferences(MenuScenes.Screen(root, "Preferences"));

			AddPopups(popups);
		}

		/// <summary>
		/// The shop's part of a run: the store's receiver and the gift popup the shield, snowball and spring buttons open when
		/// the stock is out, with the "Processing" and "Error" popups its purchase shows, and the lost versus stage's gift.
		/// </summary>
		public static void AddInGame(GameObject popups)
		{
			new GameObject("LihuiInAppAndroidManager").AddComponent<LihuiInAppAndroidManager>();
			YesNo(popups, "SpecialGiftPopup").gameObject.AddComponent<SpecialGiftPopup>();
			MenuScenes.Popup(popups, "Processing");
			Ok(popups, "Error");
			SpecialGift5(popups);
		}

		/// <summary>
		/// The gift bag offered after a lost versus stage (SpecialGiftManager), in the main menu and in a run.
		/// </summary>
		public static void SpecialGift5(GameObject popups)
		{
			YesNo(popups, "SpecialGift5Popup").gameObject.AddComponent<SpecialGift5Popup>();
		}

		// The card of one item, as the pool copies it: its name, icon, price, the states' labels and the tap area.
		internal static void RegisterCard()
		{
			Resources.RegisterPrefab(CardPrefab, card =>
			{
				ShopItem item = card.AddComponent<ShopItem>();
				card.AddComponent<PoolGameObject>();
				card.AddComponent<CardName>();
				item.ObjectSize = new Vector2(150, 120);
				item.Icon = Local(card, "Icon", 0, 20).AddComponent<GUI3DObject>();
				item.Name = Label(card, "Name", 0, 45);
				item.Button = Local(card, "Button", 0, 0).AddComponent<GUI3DButton>();
				item.Button.ObjectSize = new Vector2(150, 120);
				item.Price = Label(card, "Price", 0, -40);
				item.CoinIcon = Local(card, "CoinIcon", -55, -40).AddComponent<GUI3DObject>();
				item.HardCashIcon = Local(card, "HardCashIcon", -55, -40).AddComponent<GUI3DObject>();
				item.Purchased = Label(card, "Purchased", 0, -40, "Owned");
				item.MaxedOut = Label(card, "MaxedOut", 0, -40, "Maxed out");
				item.FreeText = Label(card, "Free", 0, -25);
				item.UseBackground = Label(card, "Use", 0, -55, "Use");
				item.UnequipBackground = Label(card, "Unequip", 0, -55, "Take off");
				item.EquippedBackground = Label(card, "Equipped", 0, -55, "Equipped");
				item.SelectBackground = Label(card, "Select", 0, -55, "Select");
				item.SelectedBackground = Label(card, "Selected", 0, -55, "Selected");
				item.ComingSoon = Label(card, "ComingSoon", 0, -40, "Coming soon");
				item.ConsumableCount = Label(card, "Count", 55, 45);
				item.UpgradeCounter = Label(card, "UpgradeCounter", 55, 20);
				item.UpgradeContainer = Local(card, "Upgrades", 0, -10).AddComponent<GUI3DObject>();
				item.Upgrades = new GUI3DObject[5];
				for (int i = 0; i < item.Upgrades.Length; i++)
					item.Upgrades[i] = Label(item.UpgradeContainer.gameObject, "Upgrade" + i, -40 + i * 20, 0, "*");
				item.DiscountIcon = Local(card, "Discount", 55, -15).AddComponent<GUI3DObject>();
				item.PercentText = Label(item.DiscountIcon.gameObject, "Percent", 0, 0);
				item.OffText = Label(item.DiscountIcon.gameObject, "Off", 0, -15);
				item.ShopGUI = "Shop";
				item.MoneyTab = "Money";
				item.ItemInfoPopup = "ItemInfo";
				item.BuyPopup = "BuyItem";
				item.NotEnoughMoneyPopup = "NotEnoughSoftCash";
				item.Processing = "Processing";
				item.Error = "Error";
				item.ConfirmURL = "ConfirmURL";
				// What only some states show starts hidden (Refresh leaves some of it as it finds it).
				foreach (GUI3DObject state in new GUI3DObject[] { item.CoinIcon, item.HardCashIcon, item.Purchased, item.MaxedOut, item.UseBackground,
					item.UnequipBackground, item.EquippedBackground, item.SelectBackground, item.SelectedBackground, item.ComingSoon, item.DiscountIcon })
					state.SetVisible(false);
			});
		}

		// A card's object takes its item's name, so that a path ("Crown/Button") reaches its tap area, which every card names "Button".
		// It is named in the frame's last call (OnGUI), so a card laid out in this frame has its name when the screen is printed.
		private class CardName : MonoBehaviour
		{
			private void OnGUI()
			{
				ShopItem card = GetComponent<ShopItem>();
				if (card.Item != null)
					name = card.Item.Name;
			}
		}

		// The shop screen: ShopGUI over a tab control; a tab's content is a page slider (3 x 2 cards a page) whose items its
		// AvailableItems (on the tab) hands it, the page buttons and the page dots.
		internal static GameObject AddShop(GameObject root)
		{
			GameObject screen = MenuScenes.Screen(root, "Shop");
			ShopGUI shopGui = screen.AddComponent<ShopGUI>();
			GUI3DTabControl control = MenuScenes.Child(screen, "Tabs", 480, 580).AddComponent<GUI3DTabControl>();
			shopGui.tabControl = control;
			GameObject card = Resources.Load(CardPrefab) as GameObject;
			for (int i = 0; i < tabs.Length; i++)
			{
				GameObject tabObject = MenuScenes.Child(control.gameObject, tabs[i][0], 100 + i * 152, 580);
				GUI3DTab tab = tabObject.AddComponent<GUI3DTab>();
				tab.Skin = (GUI3DSkinType)11;
				tab.ObjectSize = new Vector2(140, 50);
				MenuScenes.Text(tabObject, "Caption", tabs[i][1], 100 + i * 152, 580);
				GameObject content = MenuScenes.Child(control.gameObject, tabs[i][0] + "Content", 480, 320);
				tab.Content = content;

				GameObject sliderObject = MenuScenes.Child(content, "PageSlider", 480, 330);
				ShopPageSlider slider = sliderObject.AddComponent<ShopPageSlider>();
				slider.ItemsPool = sliderObject.AddComponent<Pool>();
				slider.ItemsPool.prefab = card;
				ShopPage page = MenuScenes.Child(sliderObject, "Page", 480, 330).AddComponent<ShopPage>();
				page.ItemsCountPerWidth = 3;
				page.ItemsCountPerHeight = 2;
				page.SpaceBetweenItems = new Vector2(20f, 20f);

				AvailableItems available = tabObject.AddComponent<AvailableItems>();
				available.Type = tabs[i][2];
				available.PageSlider = slider;

				TurnPage(content, "PrevButton", "<", 60, TurnPageButton.TurnPage.Prev, slider);
				TurnPage(content, "NextButton", ">", 900, TurnPageButton.TurnPage.Next, slider);
				PageCounter counter = MenuScenes.Child(content, "PageCounter", 480, 120).AddComponent<PageCounter>();
				counter.PageSlider = slider;
			}
			shopGui.tabCharacters = control.transform.Find("Characters").GetComponent<GUI3DTab>();
			shopGui.tabMounts = control.transform.Find("Mounts").GetComponent<GUI3DTab>();
			shopGui.tabUpgrades = control.transform.Find("Upgrades").GetComponent<GUI3DTab>();
			shopGui.tabBoosts = control.transform.Find("Boosts").GetComponent<GUI3DTab>();
			shopGui.tabWorlds = control.transform.Find("Worlds").GetComponent<GUI3DTab>();
			MenuScenes.Button(screen, "BackButton", "Back", 870, 60, "Back").ObjectSize = new Vector2(160, 60);
			// The wallet: skullies and bucks.
			MenuScenes.Text(screen, "SkulliesCaption", "Skullies:", 60, 620);
			MenuScenes.Text(screen, "Skullies", "", 140, 620).gameObject.AddComponent<PlayerSkullies>();
			MenuScenes.Text(screen, "BucksCaption", "Bucks:", 240, 620);
			MenuScenes.Text(screen, "Bucks", "", 310, 620).gameObject.AddComponent<PlayerSkullies>().Type = PlayerSkullies.CashType.Hard;
			return screen;
		}

		private static void TurnPage(GameObject content, string name, string caption, float x, TurnPageButton.TurnPage turn, ShopPageSlider slider)
		{
			GUI3DButton button = MenuScenes.Button(content, name, caption, x, 330, "");
			button.ObjectSize = new Vector2(60, 60);
			TurnPageButton turnPage = button.gameObject.AddComponent<TurnPageButton>();
			turnPage.Turn = turn;
			turnPage.PageSlider = slider;
		}

		// Before a run: the character with its skullies and score bonuses, and the shield, head start and fall save, each with
		// its count and a button that buys one with gems.
		private static void AddPreferences(GameObject screen)
		{
			GameObject panel = MenuScenes.Child(screen, "PreferencesPanel", 480, 400);
			Preferences prefs = panel.AddComponent<Preferences>();
			prefs.AvatarIcon = MenuScenes.Child(panel, "AvatarIcon", 480, 560).AddComponent<GUI3DObject>();
			prefs.SnowboardIcon = MenuScenes.Child(panel, "SnowboardIcon", 420, 500).AddComponent<GUI3DObject>();
			prefs.HatIcon = MenuScenes.Child(panel, "HatIcon", 480, 500).AddComponent<GUI3DObject>();
			prefs.ScarfIcon = MenuScenes.Child(panel, "ScarfIcon", 540, 500).AddComponent<GUI3DObject>();
			prefs.CoinAddValue = MenuScenes.Text(panel, "CoinAddValue", "", 400, 460);
			prefs.ScoreAddValue = MenuScenes.Text(panel, "ScoreAddValue", "", 560, 460);
			prefs.ShieldButton = Consumable(panel, "ShieldButton", "Shield", 400, out prefs.Count_Shield);
			prefs.HeadStartButton = Consumable(panel, "HeadStartButton", "Head start", 320, out prefs.Count_EarlyStar);
			prefs.FallSaveButton = Consumable(panel, "FallSaveButton", "Fall save", 240, out prefs.Count_FallSave);
			MenuScenes.Button(screen, "BackButton", "Back", 860, 60, "Back");
		}

		private static GUI3DButton Consumable(GameObject panel, string name, string caption, float y, out GUI3DText count)
		{
			GUI3DButton button = MenuScenes.Button(panel, name, caption, 460, y, "");
			button.ObjectSize = new Vector2(160, 60);
			count = MenuScenes.Text(panel, name + "Count", "", 580, y);
			return button;
		}

		// The daily offer: the button (it fetches the offer when the sale has run out) and the sale panel that comes in while
		// an item is on sale and not bought.
		private static void AddDailyOffer(GameObject shop)
		{
			GameObject panel = MenuScenes.Child(shop, "DailyOfferPanel", 120, 130);
			GUI3DTransition slide = panel.AddComponent<GUI3DTransition>();
			slide.StartOnEnable = false;
			slide.HideOffset = new Vector3(-400f, 0f, 0f);
			panel.AddComponent<DailyOfferPanelEnabler>();
			MenuScenes.Text(panel, "Sale", "On sale!", 120, 130);
			GUI3DButton button = MenuScenes.Button(shop, "DailyOfferButton", "Daily offer", 650, 60, "");
			button.ObjectSize = new Vector2(180, 60);
			button.gameObject.AddComponent<DailyOfferButton>().PanelTransition = slide;
		}

		private static void AddPopups(GameObject popups)
		{
			Ok(popups, "ItemInfo").gameObject.AddComponent<InfoPopup>();
			Ok(popups, "BuyItem2");
			YesNo(popups, "NotEnoughSoftCash").TextField.Text = "Not enough skullies. Get more?";
			GUI3DPopup offer = YesNo(popups, "DailyOffer");
			offer.Title.Text = "Daily offer";
			offer.Icon = MenuScenes.Child(offer.gameObject, "Icon", 480, 400).AddComponent<GUI3DObject>();
			YesNo(popups, "SpecialGiftPopup").gameObject.AddComponent<SpecialGiftPopup>();
			// SpecialGift2Popup and SpecialGift3Popup: MissionsScreens builds them (the incentives offer them too).
			YesNo(popups, "SpecialGift4Popup").gameObject.AddComponent<SpecialGift4Popup>();
			SpecialGift5(popups);
			// The redeem-code popup: RedemptionCode draws its text field and sends the code to the redeem service, which
			// the host's server stand-in answers.
			GUI3DPopup redeem = YesNo(popups, "SpecialGift6Popup");
			RedemptionCode code = redeem.gameObject.AddComponent<RedemptionCode>();
			code.stringtoedit = string.Empty;
			code.RedeemAddress = "http://127.0.0.1:" + Scenes.ServerPort;
		}

		private static GUI3DPopup Ok(GameObject popups, string name)
		{
			GUI3DPopup popup = MenuScenes.Popup(popups, name);
			popup.OkButton = MenuScenes.Button(popup.gameObject, "OkButton", "OK", 480, 200, "");
			return popup;
		}

		private static GUI3DPopup YesNo(GameObject popups, string name)
		{
			GUI3DPopup popup = MenuScenes.Popup(popups, name);
			popup.OkButton = MenuScenes.Button(popup.gameObject, "YesButton", "Yes", 380, 200, "");
			popup.CancelButton = MenuScenes.Button(popup.gameObject, "NoButton", "No", 580, 200, "");
			return popup;
		}

		private static GameObject Local(GameObject parent, string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0f);
			return go;
		}

		private static GUI3DText Label(GameObject parent, string name, float x, float y, string text = "")
		{
			GUI3DText label = Local(parent, name, x, y).AddComponent<GUI3DText>();
			label.Text = text;
			return label;
		}
	}
}
