using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The menu scenes' GUI, built in code: a GUI root (GUI3DManager with its transition manager, the GUI's resources, the pad
	/// controller and the MOGA pad), its screens (GUI3D children, shown by the states), and the popups. Positions are screen
	/// pixels (the screen is Screen.width x Screen.height, origin bottom-left), as the GUI routes the pointer by them.
	/// Skins are their ids in Resources/GUI3D/skins.txt.
	/// </summary>
	public static class MenuScenes
	{
		private const int ButtonSkin = 11;
		private const int CheckboxSkin = 12;
		private const int PopupSkin = 13;
		private const int SliderSkin = 14;

		/// <summary>
		/// Startup's GUI: it goes on to the main menu on "GoMainMenu", which SocialChecker asks for.
		/// </summary>
		public static void Startup()
		{
			GameObject root = Root("Startup");
			Transitions(root).Transitions.Add(LoadScene("", "GoMainMenu", "MainMenu"));
			Finish(root);
			new GameObject("SocialChecker").AddComponent<SocialChecker>();
		}

		/// <summary>
		/// The main menu: the "MainMenu" screen (Play, Settings, More games) and the "Settings" screen (gore, Game Center, cloud once built, quality, about, effects volume, back).
		/// </summary>
		public static void MainMenu()
		{
			// The menu starts at the incentives step (MainMenuIncentives goes on with "GoMainMenu").
			GameObject root = Root("Incentives");
			GUI3DTransitionManager flow = Transitions(root);
			flow.States.Add(State(Loader.GetMainMenuLevelName(), "MainMenu"));
			flow.States.Add(State("Settings", "Settings"));
			flow.Transitions.Add(Move("", "GoMainMenu", Loader.GetMainMenuLevelName()));
			flow.Transitions.Add(Move(Loader.GetMainMenuLevelName(), "GoSettings", "Settings"));
			flow.Transitions.Add(Move("Settings", "Back", Loader.GetMainMenuLevelName()));
			flow.Transitions.Add(LoadScene("", "LoadInGame", "InGame"));
			flow.Transitions.Add(LoadScene("", "GoMoreGames", "MoreGames"));
			flow.Transitions.Add(LoadScene("", "LoadMainMenu", Loader.GetMainMenuLevelName()));

			GameObject menu = Screen(root, "MainMenu");
			Button(menu, "PlayButton", "Play", 480, 400, "LoadInGame").gameObject.AddComponent<GlowWhenInState>().GlowStates = new[] { Loader.GetMainMenuLevelName() };
			Button(menu, "SettingsButton", "Settings", 480, 300, "GoSettings");
			Button(menu, "MoreGamesButton", "More games", 480, 200, "GoMoreGames");
			Button(menu, "MissionsButton", "Missions", 480, 100, "GoMissions");
			Button(menu, "LevelsButton", "Levels", 600, 250, "GoSelectLevel");

			GameObject settings = Screen(root, "Settings");
			Checkbox(settings, "GoreCheckbox", "Gore", 300, 480).gameObject.AddComponent<GoreCheckbox>();
			Checkbox(settings, "GameCenterCheckbox", "Game Center", 300, 560).gameObject.AddComponent<GameCenterCheckbox>();
			Checkbox(settings, "ICloudCheckbox", "Cloud", 560, 560).gameObject.AddComponent<ICloudCheckbox>();
			GameObject quality = Child(settings, "Quality", 0, 0);
			quality.AddComponent<GUI3DOption>();
			quality.AddComponent<SelectQualitySettings>();
			int x = 300;
			foreach (Quality q in new[] { Quality.LOW, Quality.STANDARD, Quality.HIGH, Quality.ULTRA })
			{
				GUI3DCheckbox box = Checkbox(quality, "Quality" + q, q.ToString(), x, 380);
				box.gameObject.AddComponent<QualitySettingCheckbox>().QualitySetting = q;
				x += 120;
			}
			Button(settings, "AboutButton", "About", 300, 280, "").gameObject.AddComponent<AboutButton>();
			GUI3DSlider fxVolume = Child(settings, "FxVolumeSlider", 300, 180).AddComponent<GUI3DSlider>();
			fxVolume.Skin = (GUI3DSkinType)SliderSkin;
			fxVolume.ObjectSize = new Vector2(300, 40);
			fxVolume.gameObject.AddComponent<FXVolume>();
			Text(settings, "FxVolumeCaption", "Effects", 300, 220);
			Button(settings, "BackButton", "Back", 660, 150, "Back");

			GameObject popups = Popups(root);
			GUI3DPopup about = Popup(popups, "AboutPopup");
			about.OkButton = Button(about.gameObject, "OkButton", "OK", 480, 200, "");
			GUI3DPopup error = Popup(popups, "Error");
			error.OkButton = Button(error.gameObject, "OkButton", "OK", 480, 200, "");
			Popup(popups, "Processing");
			MobScreens.AddMainMenu(root, menu, popups);
			MissionsScreens.AddMainMenu(root, popups);
			VersusSetup.AddMainMenu(root, menu, popups);
			ShopScreens.AddMainMenu(root, menu, popups);
			ResultScreens.AddMainMenu(root, menu);
			LeaderboardScreen.AddMainMenu(root, menu);
			MenuComponents.AddMainMenu(root, menu, popups);
			Finish(root);
		}

		/// <summary>
		/// The more-games scene: its "MoreGames" state goes back to the main menu level (MoreGamesTransitions adds that), after
		/// the player says yes to the "ExitGame" popup of the back button.
		/// </summary>
		public static void MoreGames()
		{
			GameObject root = Root("MoreGames");
			root.AddComponent<MoreGamesTransitions>();
			Transitions(root).States.Add(State("MoreGames", "MoreGames"));
			GameObject screen = Screen(root, "MoreGames");
			GUI3DButton back = Button(screen, "BackButton", "Back", 480, 100, "LoadMainMenu");
			back.gameObject.AddComponent<MainMenuButton>();
			GameObject popups = Popups(root);
			GUI3DPopup exit = Popup(popups, "ExitGame");
			exit.TextField.Text = "Back to the main menu?";
			exit.OkButton = Button(exit.gameObject, "YesButton", "Yes", 380, 200, "");
			exit.CancelButton = Button(exit.gameObject, "NoButton", "No", 580, 200, "");
			exit.CloseButton = Button(exit.gameObject, "CloseButton", "X", 720, 450, "");
			Finish(root);
		}

		/// <summary>
		/// A GUI root, inactive while it is built (Finish activates it, so the GUI's Awake calls see the whole tree), starting
		/// in the given state.
		/// </summary>
		public static GameObject Root(string startState)
		{
			GameObject root = new GameObject("GUI3D");
			root.SetActive(false);
			root.AddComponent<GUI3DManager>();
			root.AddComponent<GUI3DTransitionManager>().StartState = startState;
			root.AddComponent<GUI3DGlobalParameters>();
			root.AddComponent<MogaInput>();
			return root;
		}

		/// <summary>
		/// Adds the pad controller (it looks over the finished tree) and starts the GUI.
		/// </summary>
		public static void Finish(GameObject root)
		{
			root.AddComponent<GUI3DPadController>();
			root.AddComponent<PadControllerEnabler>();
			root.SetActive(true);
		}

		public static GUI3DTransitionManager Transitions(GameObject root)
		{
			return root.GetComponent<GUI3DTransitionManager>();
		}

		public static GUI3DTransitionManager.State State(string name, params string[] guis)
		{
			GUI3DTransitionManager.State state = new GUI3DTransitionManager.State();
			state.Name = name;
			state.GUIs = guis;
			return state;
		}

		public static GUI3DTransitionManager.Transition Move(string from, string name, string to)
		{
			GUI3DTransitionManager.Transition t = new GUI3DTransitionManager.Transition();
			t.From = from;
			t.Name = name;
			t.To = to;
			return t;
		}

		public static GUI3DTransitionManager.Transition LoadScene(string from, string name, string scene)
		{
			GUI3DTransitionManager.Transition t = Move(from, name, null);
			t.Scene = scene;
			return t;
		}

		/// <summary>
		/// A screen, hidden until its state shows it; it slides in from below.
		/// </summary>
		public static GameObject Screen(GameObject root, string name)
		{
			GameObject screen = Child(root, name, 0, 0);
			screen.SetActive(false);
			screen.AddComponent<GUI3D>();
			screen.AddComponent<GUI3DTransition>().HideOffset = new Vector3(0f, -UnityEngine.Screen.height, 0f);
			return screen;
		}

		public static GameObject Popups(GameObject root)
		{
			GameObject popups = Child(root, "Popups", 0, 0);
			popups.AddComponent<GUI3DPopupManager>();
			return popups;
		}

		/// <summary>
		/// A popup with its background, title and text; it pops to the front, with its sound, when shown.
		/// </summary>
		public static GUI3DPopup Popup(GameObject popups, string name)
		{
			GameObject go = Child(popups, name, 0, 0);
			go.SetActive(false);
			GUI3DPopup popup = go.AddComponent<GUI3DPopup>();
			go.AddComponent<PopFrontSound>();
			go.AddComponent<GUI3DPopFrontTransition>();
			GUI3DObject background = Child(go, "Background", UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2).AddComponent<GUI3DObject>();
			background.Skin = (GUI3DSkinType)PopupSkin;
			background.ObjectSize = new Vector2(600, 400);
			popup.Title = Text(go, "Title", "", 480, 460);
			popup.TextField = Text(go, "Text", "", 480, 340);
			return popup;
		}

		public static GUI3DButton Button(GameObject parent, string name, string caption, float x, float y, string transition)
		{
			GameObject go = Child(parent, name, x, y);
			GUI3DButton button = go.AddComponent<GUI3DButton>();
			button.Skin = (GUI3DSkinType)ButtonSkin;
			button.ObjectSize = new Vector2(200, 60);
			button.ExcuteTransition = transition;
			Text(go, "Caption", caption, x, y);
			return button;
		}

		public static GUI3DCheckbox Checkbox(GameObject parent, string name, string caption, float x, float y)
		{
			GameObject go = Child(parent, name, x, y);
			GUI3DCheckbox box = go.AddComponent<GUI3DCheckbox>();
			box.Skin = (GUI3DSkinType)CheckboxSkin;
			box.ObjectSize = new Vector2(100, 60);
			Text(go, "Caption", caption, x, y);
			return box;
		}

		public static GUI3DText Text(GameObject parent, string name, string text, float x, float y)
		{
			GUI3DText t = Child(parent, name, x, y).AddComponent<GUI3DText>();
			t.Text = text;
			return t;
		}

		/// <summary>
		/// A child at a place on the screen.
		/// </summary>
		public static GameObject Child(GameObject parent, string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, y, 0f);
			return go;
		}
	}
}
