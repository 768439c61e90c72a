using UnityEngine;

namespace Host
{
	/// <summary>
	/// The main menu's smaller components, put on the objects the game uses them on: the player's profile panel (its arrow,
	/// ExpandButton, slides it out to show the chosen rider's picture, turning), the riders' screen (state "SelectCharacter",
	/// from the screen before a run, where the Play button asks for the difficulty first: the type choice, the list of riders
	/// to choose or buy, the gift bag offered on entering), the shop's gift button that goes once the starter pack is bought
	/// and its redeem button that iOS does not show, the spinning and animated loading icons, the friends' picture loader,
	/// the backdrop that wears a GUI texture and the build tag.
	/// </summary>
	public static class MenuComponents
	{
		private const int ButtonSkin = 11;
		// The "Processing" skins of Resources/GUI3D/skins.txt: the popup's icon frames.
		private static readonly GUI3DSkinType[] processingFrames = { (GUI3DSkinType)70, (GUI3DSkinType)71, (GUI3DSkinType)72 };

		public static void AddMainMenu(GameObject root, GameObject menu, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("SelectCharacter", "SelectCharacter"));
			flow.Transitions.Add(MenuScenes.Move("Preferences", "GoSelectCharacter", "SelectCharacter"));
			flow.Transitions.Add(MenuScenes.Move("SelectCharacter", "Back", "Preferences"));
			Profile(menu);
			GameObject preferences = root.transform.Find("Preferences").gameObject;
			MenuScenes.Button(preferences, "RiderButton", "Rider", 200, 560, "GoSelectCharacter");
			// Play from here asks for the difficulty first. A choice (SelectDifficulty) starts the run, after the close of an
			// incentive due then.
			MenuScenes.Button(preferences, "StartRunButton", "Play", 480, 120, "LoadInGame").gameObject.AddComponent<ChangeDifficultyButton>();
			SelectCharacter(root, popups);

			Transform shop = root.transform.Find("Shop");
			shop.Find("GiftButton").gameObject.AddComponent<DisableConsoleButton>();
			ShowOnlyOnPlatforms redeem = shop.Find("RedeemButton").gameObject.AddComponent<ShowOnlyOnPlatforms>();
			redeem.platforms = new[] { RuntimePlatform.IPhonePlayer };
			redeem.Disable = true;
			foreach (SelectLevel level in root.GetComponentsInChildren<SelectLevel>(true))
				level.gameObject.AddComponent<LevelButton>();

			root.transform.Find("Leaderboard/ProcessingIcon").gameObject.AddComponent<RotateGUIObject>();
			GUI3DObject icon = MenuScenes.Child(popups.transform.Find("Processing").gameObject, "Icon", 480, 300).AddComponent<GUI3DObject>();
			AnimatedIcon frames = icon.gameObject.AddComponent<AnimatedIcon>();
			frames.Skins = processingFrames;
			frames.FPS = 4f;

			SocialTextureLoader pictures = new GameObject("SocialTextureLoader").AddComponent<SocialTextureLoader>();
			foreach (SocialFriendDataLoader friend in root.GetComponentsInChildren<SocialFriendDataLoader>(true))
				friend.requestDispatcher = pictures;
			// The backdrop behind the menu's buttons wears the GUI's menu background texture.
			root.GetComponent<GUI3DGlobalParameters>().Atlases = new[] { new GUI3DAtlas { Name = "Menu", TexturePath = "GUI3D/Menu_Background" } };
			GameObject backdrop = MenuScenes.Child(menu, "MenuBackdrop", 480, 320);
			AtlasTextureAssigner assigner = backdrop.AddComponent<AtlasTextureAssigner>();
			assigner.rendererToAssign = backdrop.AddComponent<MeshRenderer>();
			assigner.rendererToAssign.sharedMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "Backdrop" };
			assigner.atlasName = "Menu";
			GameObject buildTag = new GameObject("BuildTag");
			buildTag.AddComponent<GUIText>();
			buildTag.AddComponent<ShowBuildTag>();
		}

		// Folded at the screen's right edge, where its arrow keeps the menu's pad order: the arrow (ExpandButton) slides it out
		// to show the chosen rider's picture, turning. A square screen has no room for it.
		private static void Profile(GameObject menu)
		{
			GameObject side = MenuScenes.Child(menu, "UserProfile", 0, 0);
			side.AddComponent<DisableOnSquareAspectRatio>();
			side.AddComponent<GUI3DPanel>();
			side.AddComponent<GUI3DMenuSlideTransition>().ExpandOffset = new Vector3(-200f, 0f, 0f);
			GameObject picture = MenuScenes.Child(side, "ProfilePicture", 1030, 300);
			picture.AddComponent<GUI3DObject>();
			picture.AddComponent<AvatarBigPicture>();
			picture.AddComponent<RotateUserProfile>();
			GUI3DButton arrow = MenuScenes.Button(side, "ExpandButton", "<", 870, 300, "");
			arrow.ObjectSize = new Vector2(60, 120);
			arrow.gameObject.AddComponent<ExpandButton>().Arrow = MenuScenes.Child(arrow.gameObject, "Arrow", 870, 300).AddComponent<GUI3DObject>();
		}

		// The riders' screen: the type choice (its tab opens the list) and the list of riders, one card a rider (AvatarItem:
		// a rider owned is chosen, another is offered in "BuyItem"), laid out as the screen first shows, from the shop's riders;
		// each time it opens it is back at the type choice (SelectCharacterPanel, after the tabs have set up) and offers the
		// gift bag.
		private static void SelectCharacter(GameObject root, GameObject popups)
		{
			GameObject screen = MenuScenes.Screen(root, "SelectCharacter");
			screen.AddComponent<SpecialGift2Display>();
			GUI3DObject types = MenuScenes.Child(screen, "SelectType", 480, 560).AddComponent<GUI3DObject>();
			GUI3DTabControl control = MenuScenes.Child(types.gameObject, "Types", 480, 560).AddComponent<GUI3DTabControl>();
			GUI3DTab tab = MenuScenes.Child(control.gameObject, "RidersTab", 480, 560).AddComponent<GUI3DTab>();
			tab.Skin = (GUI3DSkinType)ButtonSkin;
			tab.ObjectSize = new Vector2(200, 60);
			MenuScenes.Text(tab.gameObject, "Caption", "Riders", 480, 560);
			GUI3DObject list = MenuScenes.Child(screen, "CharacterList", 480, 350).AddComponent<GUI3DObject>();
			tab.Content = list.gameObject;
			GUI3DPageSlider slider = MenuScenes.Child(list.gameObject, "Riders", 480, 350).AddComponent<GUI3DPageSlider>();
			screen.GetComponent<GUI3D>().AddListener(e =>
			{
				if (slider.transform.childCount > 0)
					return;
				int i = 0;
				// As the shop's list, a hidden rider only once owned.
				foreach (ItemInfo item in MonoBehaviorSingletonCreate<Shop>.Instance.GetItems("Character", ""))
					if (!item.HiddenItem || item.Purchased)
						Rider(slider, item, 150 + i % 4 * 220, 460 - i++ / 4 * 110);
			}, "GUI3DOnActivate");
			SelectCharacterPanel panel = MenuScenes.Child(screen, "CharacterPanel", 480, 350).AddComponent<SelectCharacterPanel>();
			panel.Characters = list;
			panel.SelectType = types;
			MenuScenes.Button(screen, "BackButton", "Back", 860, 60, "Back");

			GUI3DPopup buy = MenuScenes.Popup(popups, "BuyItem");
			buy.OkButton = MenuScenes.Button(buy.gameObject, "YesButton", "Yes", 380, 200, "");
			buy.CancelButton = MenuScenes.Button(buy.gameObject, "NoButton", "No", 580, 200, "");
			buy.gameObject.AddComponent<BuyPopup>().Price = MenuScenes.Text(buy.gameObject, "Price", "", 480, 280);
		}

		// A rider's card, named "Rider" and its item's id: its name, and its price with the coin under it.
		private static void Rider(GUI3DPageSlider slider, ItemInfo item, float x, float y)
		{
			GameObject card = MenuScenes.Child(slider.gameObject, "Rider" + item.Id, x, y);
			AvatarItem rider = card.AddComponent<AvatarItem>();
			rider.Skin = (GUI3DSkinType)ButtonSkin;
			rider.ObjectSize = new Vector2(200, 60);
			MenuScenes.Text(card, "Name", item.Name, x, y);
			rider.PriceContainer = MenuScenes.Child(card, "PriceContainer", x, y - 45).AddComponent<GUI3DObject>();
			rider.CoinIcon = MenuScenes.Child(rider.PriceContainer.gameObject, "CoinIcon", x - 60, y - 45).AddComponent<GUI3DObject>();
			rider.Price = MenuScenes.Text(rider.PriceContainer.gameObject, "Price", "", x, y - 45);
			rider.ShopGUI = "Shop";
			rider.MoneyTab = "Money";
			rider.ItemInfoPopup = "ItemInfo";
			rider.BuyPopup = "BuyItem";
			rider.NotEnoughMoneyPopup = "NotEnoughSoftCash";
			rider.Processing = "Processing";
			rider.Error = "Error";
			rider.Create(item, slider);
		}
	}
}
