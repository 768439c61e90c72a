/*
 * Checks Tapjoy action completions and the reaper's looping sound. The Tapjoy tests clear
 * TapjoyPlugin.completedActions, drive progress, and compare the distinct actions recorded.
 * Progress comes from skipping missions, or from playing mobs through PlayMob. The sound test
 * lists which FX channels are busy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The Startup scene's Tapjoy actions (TapjoyActionsManager) and the reaper's own loop (SMAudioSourceGlobal).
	/// </summary>
	public class PlatformAndSoundTests : MobServerTest
	{
		private const string First3LevelsAction = "YOUR_TAPJOY_ACTION_ID_FIRST3LEVELS_ANDROID";
		private const string MobAction = "YOUR_TAPJOY_ACTION_ID_MOB_ANDROID";

		private static string[] PlayingFx()
		{
			// Names of the sounds on every busy FX channel; a channel counts as busy when it is
			// not Available.
			return MonoBehaviorSingleton<SoundManager>.Instance.GetFXGroup().GetChannels().Where(c => !c.Available).Select(c => c.PlayingSoundProp.name).ToArray();
		}

		[Fact]
		public void TheThirdLevelCompletesTapjoysFirstLevelsAction()
		{
			Load("MainMenu");
			TapjoyPlugin.completedActions.Clear();
			MissionsManager missions = MonoBehaviorSingleton<MissionsManager>.Instance;
			// Six skipped missions reach level 2 with no action recorded, and three more reach
			// level 3, where the action is expected.
			for (int i = 0; i < 6; i++)
				missions.SkipMission(missions.GetActiveMission(0));
			Assert.Equal(2, MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel);
			Assert.Empty(TapjoyPlugin.completedActions);

			for (int i = 0; i < 3; i++)
				missions.SkipMission(missions.GetActiveMission(0));
			Assert.Equal(3, MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel);
			// Distinct makes the check about which actions were completed, not how many times.
			Assert.Equal(new[] { First3LevelsAction }, TapjoyPlugin.completedActions.Distinct().ToArray());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AMobWonCompletesTapjoysMobActionAndALostOneDoesNot()
		{
			TapjoyPlugin.completedActions.Clear();
			BeldeToData lost = Mob(71, "Timed mob");
			lost.Requirements.Vehicle = BeldeToVehicleType.NORMAL;
			// With one second allowed, the run times out before it can be won, so no mob action is
			// recorded.
			lost.Requirements.MaxTime = 1;
			PlayMob(lost);
			Assert.False(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobWon);
			Assert.Empty(TapjoyPlugin.completedActions);

			BeldeToData won = Mob(72, "Run mob");
			won.Requirements.Vehicle = BeldeToVehicleType.NORMAL;
			won.Mission.MissionAmount = 60;
			PlayMob(won);
			Assert.True(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobWon);
			Assert.Equal(new[] { MobAction }, TapjoyPlugin.completedActions.Distinct().ToArray());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheReapersLoopSoundsWhileItIsOutAndStopsWhenItGoes()
		{
			// A fresh player's first run opens with the introduction: Grimmy waits by the outhouse; the chasing reaper is not out.
			Load("InGame");
			PlayerLoop.Frames(30);
			Assert.Equal(new[] { "ReaperClose" }, PlayingFx().Where(n => n == "ReaperClose").ToArray());

			// The next run has no introduction: its set goes, and the loop with it.
			MonoBehaviorSingleton<GameLogic>.Instance.Reset();
			PlayerLoop.Frame();
			Assert.DoesNotContain("ReaperClose", PlayingFx());
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
