/*
 * Plays mobs served by the mob server that MobServerTest provides. Each test adds a mob with
 * Add(Mob(id, name)), loads a scene and steps frames with RunUntil until the expected GUI state
 * shows. The first test checks that a cold Startup fetches the current mob. The second goes from
 * the main menu's mob screen into InGame and starts the timed mob. It pauses through a focus loss,
 * resumes, and lets the three-second limit lose the run.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The startup query at the start, and a mob played from the main menu's mob screen.</summary>
	public class MobScreenTests : MobServerTest
	{
		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		private static string TextOf(string name)
		{
			GameObject go = GameObject.Find(name);
			// Returns null both when the object is missing and when its text is hidden, so
			// RunUntil conditions built on it stay false until the text shows.
			return go != null && go.GetComponent<GUI3DText>().IsVisible() ? go.GetComponent<GUI3DText>().Text : null;
		}

		[Fact]
		public void TheStartAsksTheServerForTheCurrentMob()
		{
			Add(Mob(71, "Fresh"));
			// The program starts again, with nothing from the last start; the server keeps its mob.
			PlayerLoop.Reset();
			// Clearing the static StartupInfo lets the wait below tell a fresh answer apart from
			// one left over by an earlier load.
			StartupInfoManager.StartupInfo = null;
			Load("Startup");
			RunUntil(() => StartupInfoManager.StartupInfo != null && StartupInfoManager.StartupInfo.mobCurrent != null);
			Assert.Equal(71, StartupInfoManager.StartupInfo.mobCurrent.ChallengeId);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheMobScreensMobIsPlayedWithItsDescriptionMissionTimeAndPauseMenuAndLostWhenTheTimeRunsOut()
		{
			BeldeToData mob = Mob(72, "Timed");
			mob.Requirements.Vehicle = BeldeToVehicleType.NORMAL;
			mob.Requirements.MaxTime = 3;
			Add(mob);
			Load("MainMenu");
			PlayerLoop.Frames(30);
			DeclineIncentives();

			// The screen asks the server again: the mob added since the start is there.
			Tap("MobButton");
			RunUntil(() => Flow.CurrentState == "Mob" && !Flow.ExecutingTransition && TextOf("MobTitleText") == "Timed");
			Assert.Equal("desc Timed", TextOf("MobDescriptionText"));
			Tap("MobPlayButton");
			RunUntil(() => Application.loadedLevelName == "InGame" && Flow.CurrentState == "MobDescription" && !Flow.ExecutingTransition);
			Assert.Equal(GameMode.Mob, GameModeManager.GetMode());
			Assert.Equal("Timed", TextOf("MobTitleText"));
			Assert.True(PauseManager.Pause);

			Tap("MobStartButton");
			RunUntil(() => !PauseManager.Pause);
			PlayerLoop.Frames(30);
			Assert.Matches("^Timed [0-9]+ / 800$", TextOf("MobMissionText"));
			// A MaxTime of 3 seconds is shown as minutes and seconds, 0:03.
			Assert.Equal("0:03", TextOf("MobTimeText"));

			// A focus loss is what opens the mob's in-game menu here; the test resumes from that
			// menu.
			PlayerLoop.Broadcast("OnApplicationFocus", false);
			RunUntil(() => Flow.CurrentState == "MobInGameMenu" && !Flow.ExecutingTransition);
			Tap("MobResumeButton");
			RunUntil(() => Flow.CurrentState == "Hud" && !PauseManager.Pause);

			RunUntil(() => Flow.CurrentState == "MobResult");
			Assert.False(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobWon);
			Assert.Equal("Challenge lost", TextOf("MobLost"));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
