using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Level and difficulty selection in the MainMenu scene: the "SelectLevel" screen (SelectLevel), the "SelectDifficulty"
	/// popup (SelectDifficulty, SelectDifficultyPopup) and the tap-to-play panel (TapToPlayPanelEnabler) that starts the
	/// chosen run (LevelStartPreferences).
	/// </summary>
	public class LevelSelectionTests : GameTest
	{
		public LevelSelectionTests()
		{
			PlayerAccount.GameData = null;
			ConfigParams.Instance.LoadSettings();
			ConfigParams.Instance.IncrementPlaysCount();
		}

		private static new void Tap(string name)
		{
			Vector3 place = GameObject.Find(name).GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(60);
		}

		[Fact]
		public void AnOwnedLevelAndAnUnlockedDifficultyChosenInTheMenuStartThatRunAndAnUnboughtLevelOrALockedDifficultyIsRefused()
		{
			Load("MainMenu");
			DeclineIncentives();
			for (int i = 0; i < 6; i++)
			{
				MonoBehaviorSingleton<MissionsManager>.Instance.SkipMission(MonoBehaviorSingleton<MissionsManager>.Instance.GetActiveMission(0));
			}
			Assert.Equal(DifficultyType.Normal, MonoBehaviorSingleton<LevelUpManager>.Instance.UnlockedLevel);

			Tap("LevelsButton");
			Assert.Equal("SelectLevel", MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState);
			// A world not bought is not chosen.
			Tap("LevelIcyCaves");
			Assert.Null(GUI3DPopupManager.Instance.CurrentPopup);
			Assert.Equal(LocationType.FrozenLane, LevelStartPreferences.Location);
			Tap("LevelFrozenLane");
			Assert.Equal("SelectDifficulty", GUI3DPopupManager.Instance.CurrentPopup.name);

			Tap("Hard");
			Assert.Equal("SelectDifficulty", GUI3DPopupManager.Instance.CurrentPopup.name);
			Assert.Equal(DifficultyType.Easy, LevelStartPreferences.Difficulty);

			Tap("Normal");
			Assert.Null(GUI3DPopupManager.Instance.CurrentPopup);
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.Equal(DifficultyType.Normal, LevelStartPreferences.Difficulty);

			// Back in the menu the tap-to-play panel shows and a tap (the pad's start button) plays the chosen run.
			Load("MainMenu");
			DeclineIncentives();
			PlayerLoop.Frames(60);
			Assert.Equal(GUI3DTransition.States.Show, GameObject.Find("TapToPlay").GetComponent<GUI3DTransition>().CurrentState);
			Input.PressKey(KeyCode.JoystickButton11);
			PlayerLoop.Frames(30);
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.Equal(LocationType.FrozenLane, LevelStartPreferences.Location);
			Assert.Equal(DifficultyType.Normal, LevelStartPreferences.Difficulty);
			Assert.Equal(LocationType.FrozenLane, DefaultTrackGenerator.Instance.ActiveLocation);
		}
	}
}
