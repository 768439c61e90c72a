using UnityEngine;

namespace Host
{
	/// <summary>
	/// The missions' screens and popups, put under a GUI root of MenuScenes (its screens, its "Popups" and its transition
	/// manager) with the scripts the code finds on them, and the states and transitions between them.
	/// </summary>
	public static class MissionsScreens
	{
		/// <summary>
		/// Main menu: the missions screen (state "Missions", from the menu by "GoMissions", back by "Back"), the incentives step
		/// (state "Incentives", where the menu starts: MainMenuIncentives shows the incentive, then "GoMainMenu"), and the
		/// popups the missions and the incentives open.
		/// </summary>
		public static void AddMainMenu(GameObject root, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Incentives"));
			flow.States.Add(MenuScenes.State("Missions", "Missions"));
			flow.Transitions.Add(MenuScenes.Move("", "GoMissions", "Missions"));
			flow.Transitions.Add(MenuScenes.Move("Missions", "Back", Loader.GetMainMenuLevelName()));

			GameObject missions = MenuScenes.Screen(root, "Missions");
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = MissionView<MissionActiveGUI>(missions, "Mission" + i, 500 - i * 110);
				slot.GetComponent<MissionActiveGUI>().activeMissionIndex = i;
				MenuScenes.Button(slot, "SkipButton" + i, "Skip", 820, 500 - i * 110, "");
				slot.AddComponent<SkipMissionButton>();
			}
			MenuScenes.Button(missions, "TagButton", "Tagged mission", 300, 150, "").gameObject.AddComponent<TagOnButton>();
			MenuScenes.Button(missions, "BackButton", "Back", 660, 150, "Back");
			root.AddComponent<MainMenuIncentives>();

			// The level choice (state "SelectLevel", from the menu by "GoSelectLevel"): a location opens the "SelectDifficulty"
			// popup. The tap-to-play panel shows itself in the menu state and starts the chosen run.
			flow.States.Add(MenuScenes.State("SelectLevel", "SelectLevel"));
			flow.Transitions.Add(MenuScenes.Move("", "GoSelectLevel", "SelectLevel"));
			flow.Transitions.Add(MenuScenes.Move("SelectLevel", "Back", Loader.GetMainMenuLevelName()));
			GameObject levels = MenuScenes.Screen(root, "SelectLevel");
			foreach (LocationType location in new[] { LocationType.FrozenLane, LocationType.IcyCaves, LocationType.DangerCliffs })
			{
				MenuScenes.Button(levels, "Level" + location, location.ToString(), 240 + ((int)location - 5000) * 240, 400, "").gameObject.AddComponent<SelectLevel>().Location = location;
			}
			MenuScenes.Button(levels, "LevelsBackButton", "Back", 660, 150, "Back");
			GameObject tap = MenuScenes.Child(root, "TapToPlay", 0, 0);
			tap.AddComponent<GUI3D>();
			tap.AddComponent<GUI3DTransition>().HideOffset = new Vector3(0f, -UnityEngine.Screen.height, 0f);
			tap.AddComponent<TapToPlayPanelEnabler>().text = MenuScenes.Text(tap, "TapToPlayText", "Tap to play", 480, 40);

			AddPopups(popups);
			GUI3DPopup daily = YesNo(popups, "DailyReward");
			DailyRewardPopup dailyPopup = daily.gameObject.AddComponent<DailyRewardPopup>();
			dailyPopup.Days = new GUI3DFrame[4];
			for (int i = 0; i < 4; i++)
			{
				dailyPopup.Days[i] = MenuScenes.Child(daily.gameObject, "Day" + (i + 1), 300 + i * 120, 400).AddComponent<GUI3DFrame>();
			}
			dailyPopup.SkulliesEarned = MenuScenes.Text(daily.gameObject, "SkulliesEarned", "", 480, 300);
			dailyPopup.FrameOnSkinGroup = "DailyReward";
			dailyPopup.FrameOnSkinName = "DayOn";
			dailyPopup.FrameOffSkinGroup = "DailyReward";
			dailyPopup.FrameOffSkinName = "DayOff";
			YesNo(popups, "EnableCloud").gameObject.AddComponent<EnableCloudPopup>();
			YesNo(popups, "VersusSinglePlayerAvailable").gameObject.AddComponent<VersusSinglePlayerAvailablePopup>();
		}

		/// <summary>
		/// In game: the result screen (ResultScreen and its counters), the mission-complete screen and the incentives step
		/// after them ("Result" -GoMissionComplete-> "MissionComplete" -GoNext-> "Incentives", "Result" -GoNext->
		/// "Incentives"; InGameIncentives waits for "Incentives"), and the popups the incentives open.
		/// </summary>
		public static void AddInGame(GameObject root, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Result", "Result"));
			flow.States.Add(MenuScenes.State("MissionComplete", "MissionComplete"));
			flow.States.Add(MenuScenes.State("Incentives"));
			flow.Transitions.Add(MenuScenes.Move("", "GoResult", "Result"));
			flow.Transitions.Add(MenuScenes.Move("Result", "GoMissionComplete", "MissionComplete"));
			flow.Transitions.Add(MenuScenes.Move("Result", "GoNext", "Incentives"));
			flow.Transitions.Add(MenuScenes.Move("MissionComplete", "GoNext", "Incentives"));

			GameObject result = MenuScenes.Screen(root, "Result");
			result.AddComponent<ResultScreen>();
			Counter<MetersCounter>(result, "Meters", 500).AddPoints = MenuScenes.Text(result, "MetersBonus", "", 700, 500);
			Counter<SkulliesCounter>(result, "Skullies", 420).AddValue = MenuScenes.Text(result, "SkulliesBonus", "", 700, 420);
			Counter<BucksCounter>(result, "Bucks", 340);
			Counter<TotalSkulliesCounter>(result, "TotalSkullies", 260);
			Counter<TotalBucksCounter>(result, "TotalBucks", 180);

			GameObject complete = MenuScenes.Screen(root, "MissionComplete");
			for (int i = 0; i < 3; i++)
			{
				MissionView<MissionActiveGUI>(complete, "Mission" + i, 500 - i * 110).GetComponent<MissionActiveGUI>().activeMissionIndex = i;
			}
			root.AddComponent<InGameIncentives>().IncentivesState = "Incentives";

			// A mob run's result (GameLogic.EndGame's "GoMobResult"): MobResultScreen and its counters; a lost mob goes on to
			// "TryAgain" (retry or the menu), a won one to its qualified popups.
			flow.States.Add(MenuScenes.State("MobResult", "MobResult"));
			flow.States.Add(MenuScenes.State("TryAgain", "TryAgain"));
			flow.Transitions.Add(MenuScenes.Move("", "GoMobResult", "MobResult"));
			flow.Transitions.Add(MenuScenes.Move("MobResult", "GoTryAgain", "TryAgain"));
			GameObject mob = MenuScenes.Screen(root, "MobResult");
			MobResultScreen mobResult = mob.AddComponent<MobResultScreen>();
			mobResult.mobWonText = MenuScenes.Text(mob, "MobWon", "Challenge won", 480, 580);
			mobResult.mobLostText = MenuScenes.Text(mob, "MobLost", "Challenge lost", 480, 580);
			Counter<MetersCounter>(mob, "MobMeters", 500).AddPoints = MenuScenes.Text(mob, "MobMetersBonus", "", 700, 500);
			Counter<SkulliesCounter>(mob, "MobSkullies", 420).AddValue = MenuScenes.Text(mob, "MobSkulliesBonus", "", 700, 420);
			Counter<BucksCounter>(mob, "MobBucks", 340);
			GameObject tryAgain = MenuScenes.Screen(root, "TryAgain");
			MenuScenes.Button(tryAgain, "TryAgainRetryButton", "Retry", 360, 150, "GoHud").gameObject.AddComponent<ResetButton>();
			MenuScenes.Button(tryAgain, "TryAgainMainMenuButton", "Main menu", 600, 150, "LoadMainMenu");
			YesNo(popups, "MobQualifiedPlayAgain");
			YesNo(popups, "MobQualifiedCompleted");

			AddPopups(popups);
		}

		/// <summary>
		/// The popups both scenes open: skip a mission, a tagged mission, an incentive ("Info"), the difficulty choice, and the
		/// gift bags the incentives offer (the shop's popup scripts go on those).
		/// </summary>
		private static void AddPopups(GameObject popups)
		{
			YesNo(popups, "SpecialGift2Popup").gameObject.AddComponent<SpecialGift2Popup>();
			YesNo(popups, "SpecialGift3Popup").gameObject.AddComponent<SpecialGift3Popup>();
			GUI3DPopup skip = YesNo(popups, "SkipMission");
			skip.Title.Text = "Skip mission";
			skip.TextField.Text = "Skip this mission for 5 bucks?";
			skip.gameObject.AddComponent<SkipMissionPopup>().Price = 5;
			YesNo(popups, "TaggedMission").gameObject.AddComponent<MissionTagPopup>();
			GUI3DPopup info = YesNo(popups, "Info");
			info.Icon = MenuScenes.Child(info.gameObject, "Icon", 480, 400).AddComponent<GUI3DObject>();
			info.gameObject.AddComponent<InfoPopup>();

			GUI3DPopup select = MenuScenes.Popup(popups, "SelectDifficulty");
			select.CloseButton = MenuScenes.Button(select.gameObject, "CloseButton", "X", 720, 450, "");
			SelectDifficultyPopup selectPopup = select.gameObject.AddComponent<SelectDifficultyPopup>();
			selectPopup.LevelUnlockText = MenuScenes.Text(select.gameObject, "LevelUnlock", "", 440, 260);
			selectPopup.LevelNum = MenuScenes.Text(select.gameObject, "LevelNum", "", 620, 260);
			selectPopup.LevelStar = MenuScenes.Child(select.gameObject, "LevelStar", 680, 260).AddComponent<GUI3DObject>();
			int x = 300;
			foreach (DifficultyType difficulty in new DifficultyType[] { DifficultyType.Easy, DifficultyType.Normal, DifficultyType.Hard, DifficultyType.Nightmare })
			{
				MenuScenes.Button(select.gameObject, difficulty.ToString(), difficulty.ToString(), x, 360, "").gameObject.AddComponent<SelectDifficulty>().Difficulty = difficulty;
				x += 120;
			}
		}

		private static GUI3DPopup YesNo(GameObject popups, string name)
		{
			GUI3DPopup popup = MenuScenes.Popup(popups, name);
			popup.OkButton = MenuScenes.Button(popup.gameObject, "YesButton", "Yes", 380, 200, "");
			popup.CancelButton = MenuScenes.Button(popup.gameObject, "NoButton", "No", 580, 200, "");
			return popup;
		}

		private static GameObject MissionView<T>(GameObject parent, string name, float y) where T : MissionGUI
		{
			GameObject go = MenuScenes.Child(parent, name, 480, y);
			T view = go.AddComponent<T>();
			view.Icon = MenuScenes.Child(go, "Icon", 120, y).AddComponent<GUI3DObject>();
			view.NameText = MenuScenes.Text(go, "Name", "", 380, y);
			view.ProgressText = MenuScenes.Text(go, "Progress", "", 640, y);
			view.CompletedMark = MenuScenes.Child(go, "Completed", 720, y).AddComponent<GUI3DObject>();
			return go;
		}

		private static T Counter<T>(GameObject screen, string name, float y) where T : MonoBehaviour
		{
			GUI3DText text = MenuScenes.Text(screen, name, "", 480, y);
			text.gameObject.AddComponent<ValueCounterGUI>();
			return text.gameObject.AddComponent<T>();
		}
	}
}
