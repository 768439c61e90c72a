using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The mob challenge service (BeldeToManager, as the Startup scene holds it) and the challenge screens, against the
	/// server stand-in started in-process on a free port (the Startup scene points GarvaRoInfo's sandbox address at it).
	/// </summary>
	public abstract class MobServerTest : GameTest
	{
		protected readonly Server.GameServer server = new Server.GameServer();

		protected MobServerTest()
		{
			server.Start(0);
			Host.Scenes.ServerAddress = server.Url;
			Load("Startup");
		}

		public override void Dispose()
		{
			Host.Scenes.ServerAddress = null;
			server.Stop();
			base.Dispose();
		}

		/// <summary>Runs frames until done() (a callback arrived), at most a few seconds of game time.</summary>
		protected static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 3000 && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done(), "no answer");
		}

		/// <summary>A valid challenge that started a day ago and runs for three days.</summary>
		protected static BeldeToData Mob(int id, string title)
		{
			BeldeToData mob = new BeldeToData();
			mob.ChallengeId = id;
			mob.QualifObjective = 1;
			mob.StartDate = DateUtil.ConvertToInt32(DateTime.UtcNow.AddDays(-1));
			mob.ChallengeDurationInDays = 3;
			mob.RewardType = BeldeToRewardType.BUCKS;
			mob.RewardItemCount = 5;
			mob.State = BeldeToChallengeState.OPEN;
			mob.DefTitle = title;
			mob.DefSubtitle = "sub " + title;
			mob.DefDescription = "desc " + title;
			mob.IconGroup = "Mobs";
			mob.IconId = "mob_" + id;
			mob.Requirements.Vehicle = BeldeToVehicleType.BIRD;
			mob.Mission.MissionType = MissionType.ReachDistance;
			mob.Mission.MissionIconType = MissionIconType.Distance;
			mob.Mission.MissionAmount = 800;
			mob.Mission.MissionAmountProgress = 1;
			return mob;
		}

		protected static void Add(BeldeToData mob)
		{
			bool? added = null;
			BeldeToManager.Add(mob, (res, str) => added = res);
			RunUntil(() => added != null);
			Assert.True(added);
		}

		protected static BeldeToData Get(int id, bool force)
		{
			bool? got = null;
			BeldeToData data = null;
			BeldeToManager.GetChallenge(id, BeldeToLanguage.DEFAULT, force, (res, mob) => { got = res; data = mob; });
			RunUntil(() => got != null);
			Assert.True(got);
			return data;
		}

		protected static List<BeldeToData> List()
		{
			bool? listed = null;
			List<BeldeToData> list = null;
			BeldeToManager.GetChallengeList(BeldeToLanguage.DEFAULT, true, true, true, (res, mobs) => { listed = res; list = mobs; });
			RunUntil(() => listed != null);
			Assert.True(listed);
			return list;
		}

		protected static BeldeToStatus Status(int id)
		{
			bool? got = null;
			BeldeToStatus status = null;
			BeldeToManager.GetChallengeStatus(id, (res, s) => { got = res; status = s; });
			RunUntil(() => got != null);
			Assert.True(got);
			return status;
		}
	}

	/// <summary>The challenge service the game reads mobs through, and the test selector.</summary>
	public class MobChallengeTests : MobServerTest
	{
		[Fact]
		public void TheServiceReadsBackWhatTheAdminAddedAndCountsThePlayersWin()
		{
			Add(Mob(11, "Bird run"));
			Add(Mob(12, "Second"));

			BeldeToData read = Get(11, true);
			Assert.Equal("Bird run", read.DefTitle);
			Assert.Equal(BeldeToVehicleType.BIRD, read.Requirements.Vehicle);
			Assert.Equal(MissionType.ReachDistance, read.Mission.MissionType);
			Assert.Equal(new[] { 11, 12 }, List().Select(m => m.ChallengeId));

			BeldeToStatus before = Status(11);
			Assert.Equal(0, before.QualifCurrent);
			Assert.Equal(BeldeToChallengeState.OPEN, before.State);

			List<(bool res, bool first)> updates = new List<(bool, bool)>();
			BeldeToManager.PlayerUpdate(11, (res, first) => updates.Add((res, first)));
			RunUntil(() => updates.Count == 1);
			BeldeToManager.PlayerUpdate(11, (res, first) => updates.Add((res, first)));
			RunUntil(() => updates.Count == 2);
			// Both wins of this device count; the second is not its first win.
			Assert.Equal(new[] { (true, true), (true, false) }, updates);

			// The status is kept 5 s: asked again at once, it is the cached one, without the win.
			bool? cachedNow = null;
			BeldeToStatus cached = null;
			BeldeToManager.GetChallengeStatus(11, (res, s) => { cachedNow = res; cached = s; });
			Assert.True(cachedNow);
			Assert.Same(before, cached);
			Assert.Equal(BeldeToChallengeState.COMPLETED, Get(11, true).State);

			BeldeToClaimPrize prize = null;
			BeldeToManager.ClaimPrize(11, (res, p) => prize = p);
			RunUntil(() => prize != null);
			Assert.True(prize.ChallengeIsValid);
			Assert.False(prize.ChallengeIsFinished);
			Assert.False(prize.CanClaimPrize);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARemovedChallengeIsServedFromTheCacheUntilReadAgainFromTheServer()
		{
			Add(Mob(21, "Gone"));
			Add(Mob(22, "Kept"));
			BeldeToData cached = Get(21, true);

			bool? removed = null;
			BeldeToManager.RemoveChallanges(new List<int> { 21 }, (res, str) => removed = res);
			RunUntil(() => removed != null);
			Assert.True(removed);

			// Within 20 s the cached challenge is handed back at once, without asking the server.
			BeldeToData again = null;
			BeldeToManager.GetChallenge(21, BeldeToLanguage.DEFAULT, (res, mob) => again = mob);
			Assert.Same(cached, again);
			Assert.False(BeldeToManager.IsWaiting());

			Assert.Null(Get(21, true));
			Assert.Equal(new[] { 22 }, List().Select(m => m.ChallengeId));
		}

		[Fact]
		public void ABusyServiceRefusesOtherRequestsAndFinishesTheFirst()
		{
			Add(Mob(31, "One"));
			List<BeldeToData> list = null;
			BeldeToManager.GetChallengeList(BeldeToLanguage.DEFAULT, true, true, true, (res, mobs) => list = mobs);
			Assert.True(BeldeToManager.IsWaiting());

			List<string> refused = new List<string>();
			BeldeToManager.GetChallenge(31, BeldeToLanguage.DEFAULT, true, (res, mob) => refused.Add("get " + res + " " + (mob == null)));
			BeldeToManager.PlayerUpdate(31, (res, first) => refused.Add("update " + res + " " + first));
			BeldeToManager.ClaimPrize(31, (res, prize) => refused.Add("claim " + res + " " + (prize == null)));
			BeldeToManager.Add(Mob(32, "Two"), (res, str) => refused.Add("add " + res));
			BeldeToManager.RemoveChallanges(new List<int> { 31 }, (res, str) => refused.Add("remove " + res));
			Assert.Equal(new[] { "get False True", "update False False", "claim False True", "add False", "remove False" }, refused);

			RunUntil(() => list != null);
			Assert.Equal(new[] { 31 }, list.Select(m => m.ChallengeId));
			Assert.False(BeldeToManager.IsWaiting());
		}

		[Fact]
		public void WithTheServerDownARequestFailsAndFreesTheService()
		{
			server.Stop();
			bool? got = null;
			BeldeToData data = new BeldeToData();
			BeldeToManager.GetChallenge(41, BeldeToLanguage.DEFAULT, true, (res, mob) => { got = res; data = mob; });
			RunUntil(() => got != null);

			Assert.False(got);
			Assert.Null(data);
			Assert.False(BeldeToManager.IsWaiting());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheTestSelectorPlaysThePickedChallengeFromStartupOn()
		{
			BeldeToData ended = Mob(51, "Old mob");
			ended.StartDate = DateUtil.ConvertToInt32(DateTime.UtcNow.AddDays(-30));
			ended.State = BeldeToChallengeState.COMPLETED;
			Add(ended);
			Add(Mob(52, "New mob"));

			Load("BeldeToTestSelector");
			RunUntil(() => GUIRecorder.LastFrame.Contains("[field 1] Old mob") && GUIRecorder.LastFrame.Contains("[field 8] New mob"));

			int logged = Debug.Lines.Count;
			GUIRecorder.QueuePress("...");
			List<string> levels = new List<string>();
			for (int i = 0; i < 3; i++) {
				PlayerLoop.Frame();
				levels.Add(Application.loadedLevelName);
			}

			Assert.Contains("Startup", levels);
			Assert.Null(GameObject.Find("BeldeToChallengeTestSelector"));
			TestMobsBehaviour testMobs = GameObject.Find("TestMobs").GetComponent<TestMobsBehaviour>();
			BeldeToData picked = testMobs.testMobData;
			Assert.Equal(51, picked.ChallengeId);
			// Forced open from now, whatever its state and dates on the server.
			Assert.Equal(BeldeToChallengeState.OPEN, picked.State);
			Assert.InRange(picked.StartDate, DateUtil.ConvertToInt32(DateTime.UtcNow) - 60, DateUtil.ConvertToInt32(DateTime.UtcNow));
			Assert.False(picked.Ended);

			// The new start's query makes it the current mob, and the objects kept from the first start are not doubled.
			RunUntil(() => StartupInfoManager.StartupInfo != null && StartupInfoManager.StartupInfo.mobCurrent == picked);
			Assert.DoesNotContain(Debug.Lines.Skip(logged), l => l.Contains("Two instances"));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<BeldeToManager>());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AMobRunWhoseMissionIsMetIsWonRecordedAsCompletedAndReported()
		{
			BeldeToData mob = Mob(61, "Run mob");
			mob.Requirements.Vehicle = BeldeToVehicleType.NORMAL;
			mob.Mission.MissionAmount = 60;
			Add(mob);
			PlayMob(mob);

			Assert.True(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobWon);
			Assert.Equal(ActionCode.MOB_FINISHED, CharHelper.GetAvatar().avatarStateMachine.GetCurrentState());
			Assert.Contains(BeldeToCompletedMobs.GetCompletedMobs(), m => m.ChallengeId == 61);
			// The server counted the win.
			RunUntil(() => !BeldeToManager.IsWaiting());
			Assert.Equal(1, Status(61).QualifCurrent);

			// The result's counting is ended by a tap and, the objective met (one win of one), it tells that the challenge is completed.
			GUI3DTransitionManager flow = MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager;
			RunUntil(() => flow.CurrentState == "MobResult");
			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			Input.PressButton("Fire1");
			PlayerLoop.Frames(30);
			Assert.Equal("MobQualifiedCompleted", GUI3DPopupManager.Instance.CurrentPopup.name);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
