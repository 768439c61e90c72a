using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The run's pause, from the InGame scene: the pause menu's resume counts down on the HUD before the run goes on, and
	/// leaving the run from the pause menu never leaves the game paused. The main menu's character follows the quality.
	/// </summary>
	public class RunTests : GameTest
	{
		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		/// <summary>The run paused with its pause menu shown, as GameLogic.Pause does.</summary>
		private static void PauseRun()
		{
			Load("InGame");
			PlayerLoop.Frames(30);
			MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoInGameMenu", false);
			PlayerLoop.Frames(40);
			Assert.Equal("InGameMenu", Flow.CurrentState);
		}

		[Fact]
		public void ResumeFromThePauseMenuCountsDownOnTheHudThenTheRunGoesOn()
		{
			PauseRun();
			Assert.True(PauseManager.Pause);
			Assert.Equal(0f, Time.timeScale);

			Tap("ResumeButton");
			PlayerLoop.Frames(70);
			Assert.Equal("Hud", Flow.CurrentState);
			Assert.Equal("2", GameObject.Find("Counter").GetComponent<GUI3DText>().Text);
			Assert.True(PauseManager.Pause);

			PlayerLoop.Frames(115);
			Assert.False(PauseManager.Pause);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(GameObject.Find("Counter"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AResumeAskedWhileThePauseMenuIsStillComingInStillCountsDown()
		{
			Load("InGame");
			PlayerLoop.Frames(30);
			MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoInGameMenu", false);
			PlayerLoop.Frames(2);
			Assert.True(Flow.ExecutingTransition);

			MonoBehaviorSingleton<PauseManager>.Instance.ResumeWithCountDown();
			PlayerLoop.Frames(240);

			Assert.Equal("Hud", Flow.CurrentState);
			Assert.False(PauseManager.Pause);
		}

		[Fact]
		public void QuittingFromThePauseMenuLeavesTheGameUnpaused()
		{
			PauseRun();

			Tap("QuitButton");
			PlayerLoop.Frames(20);
			Tap("YesButton");
			PlayerLoop.Frames(60);

			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.False(PauseManager.Pause);
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void TheMenuCharacterTakesItsHighQualityMaterialAtHighQualityShading()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Renderer model = GameObject.Find("MainMenuPlayer").GetComponentInChildren<Renderer>();
			Assert.Equal("Character", model.sharedMaterial.name);
			Tap("SettingsButton");
			PlayerLoop.Frames(40);

			Tap("QualityHIGH");
			Assert.Equal("CharacterHighQuality", model.sharedMaterial.name);

			Tap("QualityLOW");
			Assert.Equal("Character", model.sharedMaterial.name);
		}
	}
}
