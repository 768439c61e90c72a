using UnityEngine;

namespace Host
{
	/// <summary>
	/// The mob challenges' screens. Main menu: the "Mob" screen (state "Mob", by "GoMob" from the menu's button or the
	/// incentives, back by "Back"), and the "MobFinished" popup with the finished mob's prize, both with the player's
	/// balance. In a run: the mob's description before it starts (state "MobDescription", by "GoMobDescription"), the
	/// mob's pause menu (state "MobInGameMenu", by "GoMobInGameMenu"), and the mob's mission and time left on the HUD.
	/// </summary>
	public static class MobScreens
	{
		public static void AddMainMenu(GameObject root, GameObject menu, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Mob", "Mob"));
			flow.Transitions.Add(MenuScenes.Move("", "GoMob", "Mob"));
			flow.Transitions.Add(MenuScenes.Move("Mob", "Back", Loader.GetMainMenuLevelName()));
			MenuScenes.Button(menu, "MobButton", "Challenge", 640, 170, "GoMob");
			GameObject screen = MenuScenes.Screen(root, "Mob");
			MobScreen mob = Info(screen);
			mob.PlayButton = MenuScenes.Button(mob.MobInfo, "MobPlayButton", "Play", 480, 150, "LoadInGame");
			MenuScenes.Button(screen, "MobBackButton", "Back", 760, 150, "Back");
			Balance(screen, 80);

			// A finished mob's prize, claimed by FinishedMobsManager.
			GUI3DPopup finished = MenuScenes.Popup(popups, "MobFinished");
			finished.Title.Text = "Challenge over";
			finished.TextField.Text = "Your prize:";
			finished.OkButton = MenuScenes.Button(finished.gameObject, "OkButton", "OK", 480, 200, "");
			finished.gameObject.AddComponent<MobFinishedPopup>().Reward = Reward(finished.gameObject, 480, 280);
			Balance(finished.gameObject, 130);
			root.AddComponent<FinishedMobsManager>();
		}

		public static void AddInGame(GameObject root, GameObject hud)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("MobDescription", "MobDescription"));
			flow.States.Add(MenuScenes.State("MobInGameMenu", "MobInGameMenu"));
			flow.Transitions.Add(MenuScenes.Move("", "GoMobDescription", "MobDescription"));
			flow.Transitions.Add(MenuScenes.Move("", "GoMobInGameMenu", "MobInGameMenu"));

			MobMissionInGameGUI mission = MenuScenes.Child(hud, "MobMission", 0, 0).AddComponent<MobMissionInGameGUI>();
			mission.MissionText = MenuScenes.Text(mission.gameObject, "MobMissionText", "", 480, 600);
			MobTimeGUI time = MenuScenes.Child(hud, "MobTime", 0, 0).AddComponent<MobTimeGUI>();
			time.TimeText = MenuScenes.Text(time.gameObject, "MobTimeText", "", 860, 600);

			// Leaving the description starts the run (after the resume countdown).
			GameObject description = MenuScenes.Screen(root, "MobDescription");
			Info(description);
			MenuScenes.Button(description, "MobStartButton", "Start", 480, 150, "").gameObject.AddComponent<ResumeGameButton>();

			GameObject menu = MenuScenes.Screen(root, "MobInGameMenu");
			MenuScenes.Button(menu, "MobResumeButton", "Resume", 480, 400, "").gameObject.AddComponent<ResumeGameBackButton>();
			MenuScenes.Button(menu, "MobRestartButton", "Restart", 480, 300, "GoHud").gameObject.AddComponent<ResetButton>();
			MenuScenes.Button(menu, "MobQuitButton", "Quit", 480, 200, "LoadMainMenu").gameObject.AddComponent<MainMenuButton>();
		}

		private static MobScreen Info(GameObject screen)
		{
			MobScreen mob = screen.AddComponent<MobScreen>();
			mob.MobInfo = MenuScenes.Child(screen, "MobInfo", 0, 0);
			mob.TitleText = MenuScenes.Text(mob.MobInfo, "MobTitleText", "", 480, 560);
			mob.DescriptionText = MenuScenes.Text(mob.MobInfo, "MobDescriptionText", "", 480, 500);
			mob.TimeLeftText = MenuScenes.Text(mob.MobInfo, "MobTimeLeftText", "", 480, 440);
			mob.Prize = Reward(mob.MobInfo, 480, 300);
			mob.NoMobText = MenuScenes.Text(screen, "NoMobText", "No challenge now", 480, 500);
			return mob;
		}

		/// <summary>
		/// The player's skullies and bucks.
		/// </summary>
		private static void Balance(GameObject parent, float y)
		{
			MenuScenes.Text(parent, "SkulliesCaption", "Skullies", 300, y);
			MenuScenes.Text(parent, "SkulliesBalance", "", 400, y).gameObject.AddComponent<PlayerSkullies>().Type = PlayerSkullies.CashType.Soft;
			MenuScenes.Text(parent, "BucksCaption", "Bucks", 560, y);
			MenuScenes.Text(parent, "BucksBalance", "", 660, y).gameObject.AddComponent<PlayerSkullies>().Type = PlayerSkullies.CashType.Hard;
		}

		/// <summary>
		/// A prize's view: its text, and its pictures and models (blank here).
		/// </summary>
		private static RewardGUI Reward(GameObject parent, float x, float y)
		{
			GameObject go = MenuScenes.Child(parent, "Reward", x, y);
			RewardGUI reward = go.AddComponent<RewardGUI>();
			reward.RewardDescription = MenuScenes.Text(go, "RewardDescription", "", x, y);
			reward.RewardBucks = MenuScenes.Child(go, "RewardBucks", x, y + 50);
			reward.RewardSkullies = MenuScenes.Child(go, "RewardSkullies", x, y + 50);
			reward.ShieldMesh = MenuScenes.Child(go, "ShieldMesh", x, y + 50);
			reward.CloverMesh = MenuScenes.Child(go, "CloverMesh", x, y + 50);
			reward.SafetySpringMesh = MenuScenes.Child(go, "SafetySpringMesh", x, y + 50);
			reward.ResurrectMesh = MenuScenes.Child(go, "ResurrectMesh", x, y + 50);
			reward.ScarfMesh = MenuScenes.Child(go, "ScarfMesh", x, y + 50);
			reward.EarlyStartMesh = MenuScenes.Child(go, "EarlyStartMesh", x, y + 50);
			reward.ModelContainer = MenuScenes.Child(go, "ModelContainer", x, y + 50);
			reward.ItemIcon = MenuScenes.Child(go, "ItemIcon", x, y + 50).AddComponent<GUI3DObject>();
			return reward;
		}
	}
}
