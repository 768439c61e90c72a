using UnityEngine;

namespace Host
{
	/// <summary>
	/// The screens and popups of issue 13 that the MainMenu and InGame builders put under their GUI3DManager ("gui") and
	/// GUI3DPopupManager ("popups"), with the scripts the code finds on them, and the states and transitions between them.
	/// Popups start hidden (inactive); screens are shown by their state.
	/// </summary>
	public static class MissionsScreens
	{
		/// <summary>
		/// Main menu: the missions screen (state "Missions", from the menu by "GoMissions", back by "Back"), the incentives
		/// step ("Incentives", the state MainMenuIncentives waits for), and the popups the missions and incentives open.
		/// </summary>
		public static void AddMainMenu(GameObject gui, GameObject popups, GUI3DTransitionManager transitions)
		{
			GameObject missions = Screen(gui, "Missions");
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = MissionView<MissionActiveGUI>(missions, "Mission" + i);
				slot.GetComponent<MissionActiveGUI>().activeMissionIndex = i;
				Button(slot, "SkipButton");
				slot.AddComponent<SkipMissionButton>();
			}
			GameObject tag = Button(missions, "TagButton");
			tag.AddComponent<TagOnButton>();
			gui.AddComponent<MainMenuIncentives>();

			AddPopups(popups);
			GameObject daily = Popup(popups, "DailyReward");
			DailyRewardPopup dailyPopup = daily.AddComponent<DailyRewardPopup>();
			dailyPopup.Days = new GUI3DFrame[4];
			for (int i = 0; i < 4; i++)
			{
				dailyPopup.Days[i] = Child(daily, "Day" + (i + 1)).AddComponent<GUI3DFrame>();
			}
			dailyPopup.SkulliesEarned = Text(daily, "SkulliesEarned");
			dailyPopup.FrameOnSkinGroup = "DailyReward";
			dailyPopup.FrameOnSkinName = "DayOn";
			dailyPopup.FrameOffSkinGroup = "DailyReward";
			dailyPopup.FrameOffSkinName = "DayOff";
			Popup(popups, "EnableCloud").AddComponent<EnableCloudPopup>();
			Popup(popups, "VersusSinglePlayerAvailable").AddComponent<VersusSinglePlayerAvailablePopup>();

			State(transitions, "Incentives");
			State(transitions, "Missions", "Missions");
			Transition(transitions, "", "GoMissions", "Missions");
		}

		/// <summary>
		/// In game: the result screen (ResultScreen and its counters), the mission-complete screen, and the incentives step
		/// after them ("Result" -GoMissionComplete-> "MissionComplete" -GoNext-> "Incentives"; "Result" -GoNext->
		/// "Incentives"), and the popups the incentives open.
		/// </summary>
		public static void AddInGame(GameObject gui, GameObject popups, GUI3DTransitionManager transitions)
		{
			GameObject result = Screen(gui, "Result");
			result.AddComponent<ResultScreen>();
			Counter<MetersCounter>(result, "Meters").AddPoints = Text(result, "MetersBonus");
			Counter<SkulliesCounter>(result, "Skullies").AddValue = Text(result, "SkulliesBonus");
			Counter<BucksCounter>(result, "Bucks");
			Counter<TotalSkulliesCounter>(result, "TotalSkullies");
			Counter<TotalBucksCounter>(result, "TotalBucks");

			GameObject complete = Screen(gui, "MissionComplete");
			for (int i = 0; i < 3; i++)
			{
				MissionView<MissionActiveGUI>(complete, "Mission" + i).GetComponent<MissionActiveGUI>().activeMissionIndex = i;
			}
			gui.AddComponent<InGameIncentives>().IncentivesState = "Incentives";

			AddPopups(popups);

			State(transitions, "Result", "Result");
			State(transitions, "MissionComplete", "MissionComplete");
			State(transitions, "Incentives");
			Transition(transitions, "", "GoResult", "Result");
			Transition(transitions, "Result", "GoMissionComplete", "MissionComplete");
			Transition(transitions, "Result", "GoNext", "Incentives");
			Transition(transitions, "MissionComplete", "GoNext", "Incentives");
		}

		/// <summary>
		/// The popups both scenes open: skip a mission, a tagged mission, an incentive ("Info"), the difficulty choice.
		/// </summary>
		private static void AddPopups(GameObject popups)
		{
			Popup(popups, "SkipMission").AddComponent<SkipMissionPopup>().Price = 5;
			Popup(popups, "TaggedMission").AddComponent<MissionTagPopup>();
			Popup(popups, "Info").AddComponent<InfoPopup>();
			GameObject select = Popup(popups, "SelectDifficulty");
			select.AddComponent<GUI3DTransition>();
			SelectDifficultyPopup selectPopup = select.AddComponent<SelectDifficultyPopup>();
			selectPopup.LevelUnlockText = Text(select, "LevelUnlock");
			selectPopup.LevelNum = Text(select, "LevelNum");
			selectPopup.LevelStar = Child(select, "LevelStar").AddComponent<GUI3DObject>();
			foreach (DifficultyType difficulty in new DifficultyType[] { DifficultyType.Easy, DifficultyType.Normal, DifficultyType.Hard, DifficultyType.Nightmare })
			{
				GameObject button = Button(select, difficulty.ToString());
				button.AddComponent<SelectDifficulty>().Difficulty = difficulty;
			}
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		private static GameObject Screen(GameObject gui, string name)
		{
			GameObject screen = Child(gui, name);
			screen.AddComponent<GUI3D>();
			screen.SetActive(false);
			return screen;
		}

		private static GameObject Popup(GameObject popups, string name)
		{
			GameObject go = Child(popups, name);
			GUI3DPopup popup = go.AddComponent<GUI3DPopup>();
			popup.Title = Text(go, "Title");
			popup.TextField = Text(go, "Text");
			popup.Icon = Child(go, "Icon").AddComponent<GUI3DObject>();
			popup.OkButton = Button(go, "Ok").GetComponent<GUI3DButton>();
			popup.CancelButton = Button(go, "Cancel").GetComponent<GUI3DButton>();
			go.SetActive(false);
			return go;
		}

		private static GameObject Button(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<GUI3DButton>();
			return go;
		}

		private static GUI3DText Text(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<TextMesh>();
			return go.AddComponent<GUI3DText>();
		}

		private static GameObject MissionView<T>(GameObject parent, string name) where T : MissionGUI
		{
			GameObject go = Child(parent, name);
			T view = go.AddComponent<T>();
			view.NameText = Text(go, "Name");
			view.ProgressText = Text(go, "Progress");
			view.Icon = Child(go, "Icon").AddComponent<GUI3DObject>();
			view.CompletedMark = Child(go, "Completed").AddComponent<GUI3DObject>();
			return go;
		}

		private static T Counter<T>(GameObject screen, string name) where T : MonoBehaviour
		{
			GameObject go = Child(screen, name);
			go.AddComponent<TextMesh>();
			go.AddComponent<GUI3DText>();
			go.AddComponent<ValueCounterGUI>();
			return go.AddComponent<T>();
		}

		private static void State(GUI3DTransitionManager transitions, string name, params string[] guis)
		{
			GUI3DTransitionManager.State state = new GUI3DTransitionManager.State();
			state.Name = name;
			state.GUIs = guis;
			transitions.States.Add(state);
		}

		private static void Transition(GUI3DTransitionManager transitions, string from, string name, string to)
		{
			GUI3DTransitionManager.Transition t = new GUI3DTransitionManager.Transition();
			t.From = from;
			t.Name = name;
			t.To = to;
			transitions.Transitions.Add(t);
		}
	}
}
