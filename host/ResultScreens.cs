using UnityEngine;

namespace Host
{
	/// <summary>
	/// The run's score and the steps after the results: the HUD's score, weather notice and the buttons' counts; the best
	/// score on the results; the mission-complete screen's way on and the incentives' way back to the main menu; the
	/// resurrect offer's further screens (the paid resurrect, the mystery box) and the hard cash shop.
	/// </summary>
	public static class ResultScreens
	{
		/// <summary>
		/// The HUD: the score (ScoreGUI), the weather notice (WeatherEventStartGUI, in while the weather starts, out after a few
		/// seconds) and the stock beside the spring and shield buttons.
		/// </summary>
		public static void AddHud(GameObject hud, GameModeManager modes)
		{
			GameObject score = MenuScenes.Child(hud, "Score", 480, 600);
			GUI3DText scoreText = MenuScenes.Text(score, "ScoreText", "", 480, 600);
			MenuScenes.Text(scoreText.gameObject, "ScoreCaption", "score", 540, 600);
			score.AddComponent<ScoreGUI>().ScoreText = scoreText;

			GameObject notice = MenuScenes.Child(hud, "WeatherNotice", 480, 480);
			GUI3DTransition slide = notice.AddComponent<GUI3DTransition>();
			slide.StartOnEnable = false;
			slide.StayTime = 3f;
			slide.HideOffset = new Vector3(2 * UnityEngine.Screen.width, 0f, 0f);
			WeatherEventStartGUI weather = notice.AddComponent<WeatherEventStartGUI>();
			weather.transition = slide;
			weather.Icon = MenuScenes.Child(notice, "WeatherIcon", 360, 480).AddComponent<GUI3DObject>();
			weather.weatherDescriptionText = MenuScenes.Text(notice, "WeatherDescription", "", 480, 480);
			weather.weatherLevel = MenuScenes.Text(notice, "WeatherLevel", "", 480, 440);

			modes.safetySpringBtn.GetComponent<SafetySpringBtn>().Counter = MenuScenes.Text(hud, "SafetySpringCount", "", 940, 300);
			modes.shieldBtn.GetComponent<ShieldBtn>().Counter = MenuScenes.Text(hud, "ShieldCount", "", 940, 380);
		}

		/// <summary>
		/// In game, after the results: the best score's hint on the results, the mission-complete screen's Continue ("GoNext"),
		/// the incentives' "GoNext" back to the main menu and "GoShop", and the resurrect offer's "GoGameResurrect" (a paid
		/// resurrect), "GoMysteryBox" (on to the results) and "GoHardCashShop".
		/// </summary>
		public static void AddInGame(GameObject root, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.Transitions.Add(MenuScenes.LoadScene("Incentives", "GoNext", Loader.GetMainMenuLevelName()));
			MenuScenes.Button(root.transform.Find("MissionComplete").gameObject, "ContinueButton", "Continue", 480, 100, "GoNext");

			// The hint comes in once the score has counted up, when it is the best one (HighscoreGUIEnabler leaves it out while
			// there is no best score).
			GameObject result = root.transform.Find("Result").gameObject;
			GameObject hint = MenuScenes.Child(result, "HighscoreHint", 480, 580);
			GUI3DTransition pop = hint.AddComponent<GUI3DTransition>();
			pop.StartOnEnable = false;
			pop.HideOffset = new Vector3(2 * UnityEngine.Screen.width, 0f, 0f);
			hint.AddComponent<HighscoreGUIEnabler>();
			MenuScenes.Text(hint, "HighscoreText", "New best score!", 480, 580);
			ResultHighscoreHint highscore = result.AddComponent<ResultHighscoreHint>();
			highscore.scoreCounter = result.transform.Find("Meters").GetComponent<ValueCounterGUI>();
			highscore.hintTransition = pop;

			flow.States.Add(MenuScenes.State("GameResurrect", "GameResurrect"));
			flow.Transitions.Add(MenuScenes.Move("Resurrect", "GoGameResurrect", "GameResurrect"));
			GameObject paid = MenuScenes.Screen(root, "GameResurrect");
			MenuScenes.Button(paid, "GameResurrectButton", "Resurrect", 480, 320, "").gameObject.AddComponent<ResurrectButton>();

			flow.States.Add(MenuScenes.State("MysteryBox", "MysteryBox"));
			flow.Transitions.Add(MenuScenes.Move("", "GoMysteryBox", "MysteryBox"));
			GameObject box = MenuScenes.Screen(root, "MysteryBox");
			MenuScenes.Text(box, "MysteryBoxTitle", "Mystery box", 480, 500);
			MenuScenes.Button(box, "MysteryBoxContinue", "Continue", 480, 150, "GoResult");

			// The incentives' "GoShop": the shop, whose Back goes to the incentives step, which goes on from there.
			flow.States.Add(MenuScenes.State("Shop", "Shop"));
			flow.Transitions.Add(MenuScenes.Move("", "GoShop", "Shop"));
			flow.Transitions.Add(MenuScenes.Move("Shop", "Back", "Incentives"));
			ShopScreens.RegisterCard();
			ShopScreens.AddShop(root);
			GUI3DPopup info = MenuScenes.Popup(popups, "ItemInfo");
			info.OkButton = MenuScenes.Button(info.gameObject, "OkButton", "OK", 480, 200, "");
			info.gameObject.AddComponent<InfoPopup>();
			GUI3DPopup notEnough = MenuScenes.Popup(popups, "NotEnoughSoftCash");
			notEnough.TextField.Text = "Not enough skullies. Get more?";
			notEnough.OkButton = MenuScenes.Button(notEnough.gameObject, "YesButton", "Yes", 380, 200, "");
			notEnough.CancelButton = MenuScenes.Button(notEnough.gameObject, "NoButton", "No", 580, 200, "");
			AddHardCashShop(root);
		}

		/// <summary>
		/// The main menu: the player's skullies and gems (PlayerSkullies) on the menu, and the hard cash shop.
		/// </summary>
		public static void AddMainMenu(GameObject root, GameObject menu)
		{
			Cash(menu, "Skullies", "skullies", 100, PlayerSkullies.CashType.Soft);
			Cash(menu, "Gems", "gems", 260, PlayerSkullies.CashType.Hard);
			AddHardCashShop(root);
		}

		private static void Cash(GameObject menu, string name, string caption, float x, PlayerSkullies.CashType type)
		{
			GUI3DText amount = MenuScenes.Text(menu, name, "", x, 600);
			MenuScenes.Text(amount.gameObject, name + "Caption", caption, x + 60, 600);
			amount.gameObject.AddComponent<PlayerSkullies>().Type = type;
		}

		/// <summary>
		/// The hard cash shop (state "HardCashShop", by "GoHardCashShop"): the bucks packs, as the shop's cards; its Back goes to
		/// the incentives step, which goes on from there.
		/// </summary>
		private static void AddHardCashShop(GameObject root)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("HardCashShop", "HardCashShop"));
			flow.Transitions.Add(MenuScenes.Move("", "GoHardCashShop", "HardCashShop"));
			flow.Transitions.Add(MenuScenes.Move("HardCashShop", "Back", "Incentives"));
			GameObject screen = MenuScenes.Screen(root, "HardCashShop");
			GameObject sliderObject = MenuScenes.Child(screen, "BucksSlider", 480, 330);
			ShopPageSlider slider = sliderObject.AddComponent<ShopPageSlider>();
			slider.ItemsPool = sliderObject.AddComponent<Pool>();
			slider.ItemsPool.prefab = Resources.Load(ShopScreens.CardPrefab) as GameObject;
			ShopPage page = MenuScenes.Child(sliderObject, "BucksPage", 480, 330).AddComponent<ShopPage>();
			page.ItemsCountPerWidth = 3;
			page.ItemsCountPerHeight = 2;
			page.SpaceBetweenItems = new Vector2(20f, 20f);
			AvailableItems bucks = screen.AddComponent<AvailableItems>();
			bucks.Type = "Bucks";
			bucks.PageSlider = slider;
			MenuScenes.Button(screen, "HardCashBackButton", "Back", 870, 60, "Back");
		}
	}
}
