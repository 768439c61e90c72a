using UnityEngine;

namespace Host
{
	/// <summary>
	/// The run's part of the InGame scene: the managers a run resets, and the GUI with the HUD ("Hud": the resume countdown,
	/// the life-lost notice) and the pause menu ("InGameMenu": resume, restart, quit).
	/// </summary>
	public static class RunScene
	{
		/// <summary>
		/// The character standing in the main menu: its model's renderer, and the high quality material it takes at the HIGH
		/// and ULTRA quality settings.
		/// </summary>
		public static void MenuPlayer()
		{
			GameObject player = new GameObject("MainMenuPlayer");
			MainMenuPlayer menuPlayer = player.AddComponent<MainMenuPlayer>();
			GameObject model = MenuScenes.Child(player, "Model", 0, 0);
			Renderer renderer = model.AddComponent<MeshRenderer>();
			renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Character" };
			menuPlayer.renderers = new Renderer[] { renderer };
			menuPlayer.highQualityMaterial = new Material(Shader.Find("Bumped Diffuse")) { name = "CharacterHighQuality" };
		}

		public static void Build()
		{
			new GameObject("PauseManager").AddComponent<PauseManager>();
			new GameObject("LightningPool").AddComponent<LightningPool>();
			new GameObject("FlashFX").AddComponent<FlashFX>();
			new GameObject("AirThingsSpawnerManager").AddComponent<AirThingsSpawnerManager>();
			new GameObject("ScreenSplatManager").AddComponent<ScreenSplatManager>();

			GameObject root = MenuScenes.Root("Hud");
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Hud", "Hud"));
			flow.States.Add(MenuScenes.State("InGameMenu", "InGameMenu"));
			flow.Transitions.Add(MenuScenes.Move("", "GoHud", "Hud"));
			flow.Transitions.Add(MenuScenes.Move("", "GoInGameMenu", "InGameMenu"));
			flow.Transitions.Add(MenuScenes.LoadScene("", "LoadInGame", "InGame"));
			flow.Transitions.Add(MenuScenes.LoadScene("", "LoadMainMenu", Loader.GetMainMenuLevelName()));

			GameObject hud = MenuScenes.Screen(root, "Hud");
			ResumeCountDownGUI countDown = MenuScenes.Child(hud, "ResumeCountDown", 0, 0).AddComponent<ResumeCountDownGUI>();
			countDown.Counter = MenuScenes.Text(countDown.gameObject, "Counter", "", 480, 320);
			countDown.Counter.gameObject.SetActive(false);
			LifeLostManager lifeLost = MenuScenes.Child(hud, "LifeLost", 0, 0).AddComponent<LifeLostManager>();
			lifeLost.notice = MenuScenes.Child(lifeLost.gameObject, "LifeLostNotice", 0, 0);
			lifeLost.livesText = MenuScenes.Text(lifeLost.notice, "Lives", "", 480, 400);
			lifeLost.notice.SetActive(false);

			GameObject menu = MenuScenes.Screen(root, "InGameMenu");
			MenuScenes.Button(menu, "ResumeButton", "Resume", 480, 400, "").gameObject.AddComponent<ResumeGameButton>();
			MenuScenes.AddIfBuilt(MenuScenes.Button(menu, "RestartButton", "Restart", 480, 300, "GoHud").gameObject, "ResetButton");
			MenuScenes.Button(menu, "QuitButton", "Quit", 480, 200, "LoadMainMenu").gameObject.AddComponent<MainMenuButton>();

			GameObject popups = MenuScenes.Popups(root);
			GUI3DPopup exit = MenuScenes.Popup(popups, "ExitGame");
			exit.TextField.Text = "Back to the main menu?";
			exit.OkButton = MenuScenes.Button(exit.gameObject, "YesButton", "Yes", 380, 200, "");
			exit.CancelButton = MenuScenes.Button(exit.gameObject, "NoButton", "No", 580, 200, "");
			TutorialScenes.AddInGame(root);
			MenuScenes.Finish(root);
		}
	}
}
