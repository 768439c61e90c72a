using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The main menu's smaller components as the host's scene holds them: the riders' screen before a run, the Play button
	/// there that asks for the difficulty, the profile panel that slides out, the shop's gift and redeem buttons.
	/// </summary>
	public class MenuComponentsTests : GameTest
	{
		public MenuComponentsTests()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Assert.Equal("MainMenu", Flow.CurrentState);
		}

		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		private static GUI3DPopup Popup
		{
			get { return GUI3DPopupManager.Instance.CurrentPopup; }
		}

		private static new void Tap(string name)
		{
			Tap(GameObject.Find(name));
		}

		private static void Tap(GameObject go)
		{
			Vector3 place = go.GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(2);
		}

		/// <summary>A tap on a button of the popup shown, once it is in.</summary>
		private static void TapPopup(string button)
		{
			PlayerLoop.Frames(20);
			Tap(Popup.transform.Find(button).gameObject);
			PlayerLoop.Frames(20);
		}

		private static void GoTo(string button, string state)
		{
			Tap(button);
			for (int i = 0; i < 300 && (Flow.CurrentState != state || Flow.ExecutingTransition); i++)
				PlayerLoop.Frame();
			Assert.Equal(state, Flow.CurrentState);
		}

		// From the menu to the riders' screen, through the shop and the screen before a run; the gift bag is offered a second
		// after it opens.
		private static void OpenRiders()
		{
			GoTo("ShopButton", "Shop");
			GoTo("PreferencesButton", "Preferences");
			GoTo("RiderButton", "SelectCharacter");
			PlayerLoop.Frames(60);
			Assert.Equal("SpecialGift2Popup", Popup.name);
			TapPopup("NoButton");
		}

		[Fact]
		public void ARiderIsBoughtWithSkulliesThenChosenAndTheProfileShowsIt()
		{
			PlayerAccount.GameData.PlayerSoftCash = 6000;
			OpenRiders();
			Tap("RidersTab");
			Tap("Rider2");
			Assert.Equal("BuyItem", Popup.name);
			Assert.Equal("5,000", Popup.GetComponent<BuyPopup>().Price.Text);
			TapPopup("YesButton");
			Assert.True(Shop.Instance.HasPurchasedItem(2));
			Assert.Equal(1000, PlayerAccount.GameData.PlayerSoftCash);

			// Short of skullies: the shop opens on the money tab.
			Tap("Rider6");
			TapPopup("YesButton");
			Assert.Equal("NotEnoughSoftCash", Popup.name);
			TapPopup("YesButton");
			PlayerLoop.Frames(60);
			Assert.Equal("Shop", Flow.CurrentState);
			Assert.Equal("Money", ShopGUI.Instance.tabControl.ActiveTab.name);
			Assert.False(Shop.Instance.HasPurchasedItem(6));

			// The rider owned is chosen, and the screen goes back; the menu's profile shows the new rider.
			GoTo("PreferencesButton", "Preferences");
			GoTo("RiderButton", "SelectCharacter");
			PlayerLoop.Frames(60);
			TapPopup("NoButton");
			Tap("RidersTab");
			Tap("Rider2");
			PlayerLoop.Frames(60);
			Assert.Equal(2, Shop.Instance.GetCurrentCharacter().Id);
			Assert.Equal("Preferences", Flow.CurrentState);
			GoTo("BackButton", "Shop");
			GoTo("BackButton", "MainMenu");
			Assert.Equal(GUI3DGlobalParameters.Instance.GetSkinType("AvatarHD", "Guest2"), GameObject.Find("ProfilePicture").GetComponent<GUI3DObject>().Skin);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheRidersScreenOpensAtTheTypeChoiceEachTime()
		{
			OpenRiders();
			Assert.Null(GameObject.Find("Rider1"));
			Tap("RidersTab");
			Assert.NotNull(GameObject.Find("Rider1"));

			GoTo("BackButton", "Preferences");
			GoTo("RiderButton", "SelectCharacter");
			Assert.Null(GameObject.Find("Rider1"));
			Assert.NotNull(GameObject.Find("RidersTab"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void PlayBeforeTheRunAsksForTheDifficultyFirst()
		{
			GoTo("ShopButton", "Shop");
			GoTo("PreferencesButton", "Preferences");
			Tap("StartRunButton");
			PlayerLoop.Frames(60);
			Assert.Equal("SelectDifficulty", Popup.name);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Equal("Preferences", Flow.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheProfileSlidesOutAndBackWithItsArrow()
		{
			GameObject picture = GameObject.Find("ProfilePicture");
			float folded = picture.transform.position.x;
			Tap("ExpandButton");
			PlayerLoop.Frames(30);
			Assert.Equal(folded - 200f, picture.transform.position.x, 1);
			Assert.True(GameObject.Find("Arrow").GetComponent<GUI3DObject>().InvertHorizontalUV);

			Tap("ExpandButton");
			PlayerLoop.Frames(30);
			Assert.Equal(folded, picture.transform.position.x, 1);
			Assert.False(GameObject.Find("Arrow").GetComponent<GUI3DObject>().InvertHorizontalUV);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheShopsGiftButtonGoesOnceTheStarterPackIsBought()
		{
			GoTo("ShopButton", "Shop");
			Tap("GiftButton");
			Assert.Equal("SpecialGift4Popup", Popup.name);
			LihuiInAppAndroid.PayForNextPurchase("2023");
			TapPopup("YesButton");
			PlayerLoop.Frames(40);
			Assert.True(Shop.Instance.HasPurchasedItem(2023));
			Assert.Null(GameObject.Find("GiftButton"));
		}

		[Fact]
		public void OnIOSTheShopHasNoRedeemButton()
		{
			Application.platform = RuntimePlatform.IPhonePlayer;
			try
			{
				GoTo("ShopButton", "Shop");
				Assert.False(GameObject.Find("RedeemButton").GetComponent<GUI3DObject>().IsVisible());
				Assert.True(GameObject.Find("GiftButton").GetComponent<GUI3DObject>().IsVisible());
			}
			finally
			{
				Application.platform = RuntimePlatform.LinuxPlayer;
			}
		}
	}
}
