using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The shop from the main menu, through the host's scene: the tabs and their pages of cards, buying with skullies and
	/// gems, equipping and selecting, store purchases (the store stand-in answers "not paid" unless the test pays), the
	/// pre-run consumables, the daily offer and its sale, the special gifts and the redeem code. The game server stand-in
	/// runs in-process (the daily offer and the redeem-code service).
	/// </summary>
	public class ShopMenuTests : GameTest
	{
		private readonly Server.GameServer server = new Server.GameServer();

		public ShopMenuTests()
		{
			server.Start(0);
			PlayerAccount.GameData = null;
			Load("Startup");
			GarvaRoInfo.Instance.backendAddressSandbox = server.Url;
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Assert.Equal("MainMenu", Flow.CurrentState);
		}

		public override void Dispose()
		{
			server.Stop();
			base.Dispose();
		}

		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		private static Shop Shop
		{
			get { return MonoBehaviorSingletonCreate<Shop>.Instance; }
		}

		private static GameData Data
		{
			get { return PlayerAccount.GameData; }
		}

		private static GUI3DPopup Popup
		{
			get { return GUI3DPopupManager.Instance.CurrentPopup; }
		}

		/// <summary>A tap on a GUI object: the mouse pressed on its place on the screen, released on the next frame.</summary>
		private static void Tap(GameObject go)
		{
			Vector3 place = go.GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(2);
		}

		private static new void Tap(string name)
		{
			GameObject go = GameObject.Find(name);
			Assert.NotNull(go);
			Tap(go);
		}

		/// <summary>A tap on a button of the popup shown, once it is in.</summary>
		private static void TapPopup(string button)
		{
			Assert.NotNull(Popup);
			PlayerLoop.Frames(20);
			Tap(Popup.transform.Find(button).gameObject);
		}

		private static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 3000 && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done(), "no answer");
		}

		private static void OpenShop(string tab)
		{
			Tap("ShopButton");
			RunUntil(() => Flow.CurrentState == "Shop" && !Flow.ExecutingTransition);
			Tap(tab);
			Assert.Equal(tab, ShopGUI.Instance.tabControl.ActiveTab.name);
		}

		private static void BackToMenu()
		{
			Tap("BackButton");
			RunUntil(() => Flow.CurrentState == "MainMenu" && !Flow.ExecutingTransition);
			PlayerLoop.Frames(20);
		}

		private static ShopPageSlider ActiveSlider
		{
			get { return ShopGUI.Instance.tabControl.ActiveTab.GetComponent<AvailableItems>().PageSlider; }
		}

		/// <summary>The card of an item on the active tab, its page turned to.</summary>
		private static ShopItem Card(int id)
		{
			ShopPageSlider slider = ActiveSlider;
			ItemInfo item = Shop.GetItem(id);
			int page = slider.GetItemPageNumber(item);
			Assert.True(page >= 0, "item " + id + " not shown");
			slider.CurrentPage = page;
			return (ShopItem)slider.GetItemGuiObject(item);
		}

		private static void TapCard(int id)
		{
			Tap(Card(id).Button.gameObject);
		}

		private static bool Shown(GUI3DObject o)
		{
			return o.IsVisible();
		}

		[Fact]
		public void TheTabsShowTheirItemsPageByPage()
		{
			OpenShop("Characters");
			ShopPageSlider slider = ActiveSlider;
			// 10 characters to show (Ski-suit Fred is hidden until owned), 6 a page.
			Assert.Equal(2, slider.PagesCount);
			Assert.True(slider.IsFirstPage());
			Transform content = ShopGUI.Instance.tabCharacters.Content.transform;
			GUI3DButton prev = content.Find("PrevButton").GetComponent<GUI3DButton>();
			GUI3DButton next = content.Find("NextButton").GetComponent<GUI3DButton>();
			PlayerLoop.Frames(10);
			Assert.False(prev.renderer.enabled);
			Assert.True(next.renderer.enabled);
			Assert.Equal("Fred", Card(1).Name.Text);
			// The page dots: one a page.
			Assert.Equal(2, content.Find("PageCounter").GetComponentsInChildren<GUI3DObject>().Length);

			Tap(next.gameObject);
			PlayerLoop.Frames(10);
			Assert.Equal(1, slider.CurrentPage);
			Assert.True(prev.renderer.enabled);
			Assert.False(next.renderer.enabled);

			Tap("Upgrades");
			Assert.Equal("Upgrades", ShopGUI.Instance.tabControl.ActiveTab.name);
			Assert.Equal("Magnet", Card(106).Name.Text);
			Assert.Empty(PlayerLoop.Errors);

			// The shop lives on across the scenes; the cards, destroyed with the menu, no longer hear it.
			Load("MainMenu");
			foreach (string field in new[] { "refreshListeners", "equipListeners", "unequipListeners", "selectListeners", "unselectListeners" })
			{
				Delegate listeners = (Delegate)typeof(ShopBase<Shop>).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Shop);
				Assert.DoesNotContain(listeners?.GetInvocationList() ?? new Delegate[0], l => l.Target is ShopPageSliderItem card && !card);
			}
		}

		[Fact]
		public void HiddenItemsShowOnceOwnedAndOneTimePacksGoOnceBought()
		{
			OpenShop("Characters");
			Assert.Equal(-1, ActiveSlider.GetItemPageNumber(Shop.GetItem(21)));
			Shop.AddItemToInventory(21, true);
			PlayerLoop.Frame();
			Assert.True(ActiveSlider.GetItemPageNumber(Shop.GetItem(21)) >= 0);

			Tap("Money");
			Assert.True(ActiveSlider.GetItemPageNumber(Shop.GetItem(2023)) >= 0);
			Shop.AddItemToInventory(2023, true);
			PlayerLoop.Frame();
			Assert.Equal(-1, ActiveSlider.GetItemPageNumber(Shop.GetItem(2023)));
			// A pack sold again and again stays.
			Shop.AddItemToInventory(2020, true);
			PlayerLoop.Frame();
			Assert.True(ActiveSlider.GetItemPageNumber(Shop.GetItem(2020)) >= 0);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void BuyingWithSkulliesOrGemsThenEquippingAndSelecting()
		{
			Data.PlayerSoftCash = 6000;
			Data.PlayerHardCash = 25;
			OpenShop("Characters");

			// A card is tapped by its path: the card bears its item's name, its tap area is "Button".
			Tap("Guest 2/Button");
			Assert.True(Shop.HasPurchasedItem(2));
			Assert.Equal(1000, Data.PlayerSoftCash);
			Assert.True(Shown(Card(2).Purchased));
			// Bought, it is equipped on the next tap, and kept for the next start.
			Assert.Equal(1, Shop.GetCurrentCharacter().Id);
			TapCard(2);
			Assert.Equal(2, Shop.GetCurrentCharacter().Id);
			Assert.True(Shown(Card(2).EquippedBackground));

			TapCard(8);
			Assert.True(Shop.HasPurchasedItem(8));
			Assert.Equal(5, Data.PlayerHardCash);
			Assert.Equal(1000, Data.PlayerSoftCash);

			// A hat can be taken off again.
			Data.PlayerSoftCash = 2000;
			Tap("Mounts");
			TapCard(4203);
			TapCard(4203);
			Assert.Equal(4203, Shop.GetCurrentHat().Id);
			TapCard(4203);
			Assert.Null(Shop.GetCurrentHat());

			// A world is selected, and the difficulty is asked.
			Data.PlayerSoftCash = 20000;
			Tap("Worlds");
			TapCard(5001);
			TapCard(5001);
			Assert.Equal(5001, Shop.GetCurrentWorld().Id);
			Assert.True(Shown(Card(5001).SelectedBackground));
			Assert.False(Shop.GetItem(5000).Selected);
			Assert.Equal("SelectDifficulty", Popup.name);
			TapPopup("Easy");
			PlayerLoop.Frames(30);
			Assert.Null(Popup);
			// The choice starts the run in that world.
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.Empty(PlayerLoop.Errors);

			// The next start, from the same saved data (the host saves PlayerPrefs when the game quits): what was bought is
			// owned, and what was put on is still on.
			PlayerPrefs.Save();
			PlayerLoop.Reset();
			PlayerPrefs.Reload();
			PlayerAccount.GameData = null;
			Load("Startup");
			Assert.True(Shop.HasPurchasedItem(4203));
			Assert.Equal(2, Shop.GetCurrentCharacter().Id);
			Assert.Equal(5001, Shop.GetCurrentWorld().Id);
			Assert.Null(Shop.GetCurrentHat());
		}

		[Fact]
		public void ShortOfSkulliesGoesToTheMoneyTabAndShortOfGemsAsksTheStore()
		{
			Data.PlayerSoftCash = 100;
			OpenShop("Characters");
			TapCard(12);
			Assert.Equal("NotEnoughSoftCash", Popup.name);
			Assert.False(Shop.HasPurchasedItem(12));
			TapPopup("YesButton");
			Assert.Equal("Money", ShopGUI.Instance.tabControl.ActiveTab.name);
			Assert.Equal(100, Data.PlayerSoftCash);

			// Short of gems: the gem pack 2004 is bought from the store, which is not paid.
			TapCard(2004);
			Assert.Equal("Error", Popup.name);
			Assert.Equal(GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation"), Popup.TextField.Text);
			Assert.Equal(0, Data.PlayerHardCash);
			TapPopup("OkButton");

			Tap("Characters");
			TapCard(8);
			PlayerLoop.Frames(3);
			Assert.Equal("Error", Popup.name);
			Assert.False(Shop.HasPurchasedItem(8));
			Assert.Equal(0, Data.PlayerHardCash);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void APaidStorePurchaseGivesThePackOrTheGems()
		{
			OpenShop("Money");
			LihuiInAppAndroid.PayForNextPurchase("2000");
			TapCard(2000);
			PlayerLoop.Frames(3);
			Assert.Equal(10, Data.PlayerHardCash);

			// The special gift bag: its popup, the paid purchase, then the bag given and put on.
			LihuiInAppAndroid.PayForNextPurchase("2021");
			TapCard(2021);
			Assert.Equal("SpecialGift2Popup", Popup.name);
			TapPopup("YesButton");
			PlayerLoop.Frames(3);
			foreach (int id in new[] { 2021, 21, 4010, 4304, 4231, 4501, 4102, 4401 })
				Assert.True(Shop.HasPurchasedItem(id), "item " + id);
			Assert.Equal(21, Shop.GetCurrentCharacter().Id);
			Assert.Equal(4010, Shop.GetCurrentSnowboard().Id);
			Assert.Equal(4231, Shop.GetCurrentHat().Id);
			Assert.Equal(4401, Shop.GetCurrentAirMount().Id);
			Assert.Equal(-1, ActiveSlider.GetItemPageNumber(Shop.GetItem(2021)));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ThePreRunPanelBuysOneConsumableWithGems()
		{
			Data.PlayerHardCash = 7;
			OpenShop("Boosts");
			Tap("PreferencesButton");
			RunUntil(() => Flow.CurrentState == "Preferences" && !Flow.ExecutingTransition);
			Tap("ShieldButton");
			Assert.Equal(1, Data.GetItemCount(200));
			Assert.Equal(2, Data.PlayerHardCash);
			Assert.Equal("BuyItem2", Popup.name);
			Assert.Equal("1", GameObject.Find("ShieldButtonCount").GetComponent<GUI3DText>().Text);
			TapPopup("OkButton");

			// Short of gems: the store is asked for gems, and answers "not paid".
			Tap("FallSaveButton");
			Assert.Null(Popup);
			Assert.Equal(0, Data.GetItemCount(203));
			Assert.Equal(2, Data.PlayerHardCash);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheDailyOfferIsFetchedShownAndSoldAtItsDiscount()
		{
			// No offer runs: the button says so.
			OpenShop("Mounts");
			Tap("DailyOfferButton");
			RunUntil(() => Popup != null && Popup.name == "Error");
			Assert.Equal(GUI3DLocalization.Instance.GetText("DailyOffer", "NoOfferError"), Popup.TextField.Text);
			TapPopup("OkButton");

			server.AddOffer(DateTime.UtcNow.Date, 3, 50, 4207);
			Tap("DailyOfferButton");
			RunUntil(() => Popup != null && Popup.name == "DailyOffer");
			Assert.Same(Shop.GetItem(4207), Popup.Params[0]);
			Assert.Equal(4207, SalesManager.Instance.CurrentSale.itemId);
			TapPopup("NoButton");

			// The hat's card shows it at once at half price, with its badge.
			Data.PlayerSoftCash = 4000;
			ShopItem card = Card(4207);
			Assert.True(Shown(card.DiscountIcon));
			Assert.Equal("50%", card.PercentText.Text);
			Assert.Equal("4,000元", card.Price.Text);
			TapCard(4207);
			Assert.True(Shop.HasPurchasedItem(4207));
			Assert.Equal(0, Data.PlayerSoftCash);

			// Bought, the sale panel stays out, and the offer's Yes puts the hat on.
			BackToMenu();
			OpenShop("Mounts");
			PlayerLoop.Frames(20);
			Assert.NotEqual(GUI3DTransition.States.Show, GameObject.Find("DailyOfferPanel").GetComponent<GUI3DTransition>().CurrentState);
			Tap("DailyOfferButton");
			Assert.Equal("DailyOffer", Popup.name);
			TapPopup("YesButton");
			Assert.Equal(4207, Shop.GetCurrentHat().Id);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheSalePanelComesInWhileTheItemOnSaleIsNotBought()
		{
			SalesManager.Instance.SetDailyOffer(new DailyOfferInfo(DateTime.UtcNow.Date.ToString("yyyyMMdd") + ";2;30;4012"));
			OpenShop("Mounts");
			PlayerLoop.Frames(20);
			Assert.Equal(GUI3DTransition.States.Show, GameObject.Find("DailyOfferPanel").GetComponent<GUI3DTransition>().CurrentState);
			Assert.Equal(5600, Shop.GetItemPrice(Shop.GetItem(4012)));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheSpecialGiftsAreOfferedAndNotPaidByTheStore()
		{
			OpenShop("Money");
			Tap("GiftButton");
			Assert.Equal("SpecialGift4Popup", Popup.name);
			TapPopup("YesButton");
			Assert.Equal("Error", Popup.name);
			Assert.False(Shop.HasPurchasedItem(2023));
			Assert.Equal(0, Data.PlayerHardCash);
			TapPopup("OkButton");

			// The manager offers the bag while it is not all owned; a No, or a purchase not paid, answers false.
			bool? answer = null;
			Assert.True(SpecialGiftManager.ShowPopup(res => answer = res, GameMode.Normal));
			Assert.Equal("SpecialGift2Popup", Popup.name);
			TapPopup("NoButton");
			Assert.False(answer);
			answer = null;
			SpecialGiftManager.ShowPopup(res => answer = res, GameMode.Normal);
			TapPopup("YesButton");
			RunUntil(() => answer != null);
			Assert.False(answer);

			foreach (int id in new[] { 21, 4010, 4231, 4304, 4501, 4102, 4401 })
				Shop.AddItemToInventory(id, true);
			answer = null;
			SpecialGiftManager.ShowPopup(res => answer = res, GameMode.Normal);
			Assert.True(answer);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void InARunTheShieldButtonWithNoShieldsPausesAndOffersTheGiftWhichTheStoreDoesNotPay()
		{
			ConfigParams.Instance.IncrementPlaysCount();
			Tap("PlayButton");
			PlayerLoop.Frames(60);
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.Equal(0, CharHelper.GetAvatar().inventory.GetShields());

			Tap("ShieldButton");
			Assert.Equal("SpecialGiftPopup", Popup.name);
			Assert.True(PauseManager.Pause);
			TapPopup("YesButton");
			RunUntil(() => Popup != null && Popup.name == "Error");
			Assert.Equal(0, CharHelper.GetAvatar().inventory.GetShields());
			TapPopup("OkButton");
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AfterTheGiftIsDeclinedAndTheCountdownEndsTheCameraFollowsTheRider()
		{
			ConfigParams.Instance.IncrementPlaysCount();
			Tap("PlayButton");
			PlayerLoop.Frames(60);
			Tap("ShieldButton");
			TapPopup("NoButton");
			RunUntil(() => !PauseManager.Pause);
			PlayerLoop.Frames(120);

			Vector3 camera = GameObject.Find("Main Camera").transform.position;
			Assert.False(float.IsNaN(camera.x + camera.y + camera.z));
			Assert.InRange(Vector3.Distance(camera, CharHelper.GetAvatar().transform.position), 1f, 30f);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARedeemCodeIsRefused()
		{
			GUI3DPopupManager.Instance.GetComponentsInChildren<RedemptionCode>(true)[0].RedeemAddress = "http://127.0.0.1:" + server.Port;
			OpenShop("Money");
			Tap("RedeemButton");
			Assert.Equal("SpecialGift6Popup", Popup.name);
			PlayerLoop.Frames(2);
			GUIRecorder.QueueText(0, "ABCD1234");
			PlayerLoop.Frames(2);
			TapPopup("YesButton");
			RunUntil(() => Popup != null && Popup.name == "Error");

			Assert.Equal(GUI3DLocalization.Instance.GetText("Popups", "ExchangeErroe"), Popup.TextField.Text);
			Assert.Equal(new[] { "ABCD1234" }, server.RedeemCodes());
			Assert.Equal(0, Data.PlayerHardCash);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void MoneyChecks()
		{
			// The exact price buys; one short does not, and nothing is taken.
			Data.PlayerSoftCash = 4999;
			Assert.False(Shop.Purchase(2));
			Assert.Equal(4999, Data.PlayerSoftCash);
			Data.PlayerSoftCash = 5000;
			Assert.True(Shop.Purchase(2));
			Assert.Equal(0, Data.PlayerSoftCash);
			Assert.False(Shop.Purchase(2));

			// Gems pay for a gem item, skullies are left alone.
			Data.PlayerSoftCash = 100;
			Data.PlayerHardCash = 20;
			Assert.True(Shop.Purchase(8));
			Assert.Equal(0, Data.PlayerHardCash);
			Assert.Equal(100, Data.PlayerSoftCash);

			// A consumable is bought again and again; an upgrade until its last level.
			Data.PlayerHardCash = 10;
			Assert.True(Shop.Purchase(200));
			Assert.True(Shop.Purchase(200));
			Assert.Equal(2, Shop.GetItem(200).Count);
			Assert.False(Shop.Purchase(200));
			Data.PlayerSoftCash = 10000;
			for (int i = 0; i < 5; i++)
				Assert.True(Shop.Purchase(106));
			Assert.Equal(5, Shop.GetItemUpgrades(106));
			Assert.True(Shop.HasPurchasedItem(106));
			Assert.False(Shop.Purchase(106));
			Assert.Equal(2500, Data.PlayerSoftCash);
			Assert.Equal(10f, Shop.GetItemUpgradeVal(106));

			// A used shield is a consumed item for the missions.
			int consumed = 0;
			GameEventDispatcher.AddListener("shopitemconsumed", (sender, e) => consumed++);
			Data.ConsumeItem(200);
			Assert.Equal(1, consumed);
			Assert.Equal(1, Shop.GetItem(200).Count);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
