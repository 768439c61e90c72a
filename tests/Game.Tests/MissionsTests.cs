/*
 * Exercises missions, levels, rewards and incentives by calling MissionsManager and the event
 * dispatch directly and by firing GUI transitions. The constructor sets PlayerAccount.GameData to
 * null so the account is read again, then reloads the settings and counts one play. Jumps feeds
 * jump events one at a time, and Transition fires a named transition and gives it 30 frames. State
 * reads the transition manager's current state. The tests check GameData fields, PlayerPrefs keys
 * and popup names against the values the mission rules give.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Missions, level-up, rewards, incentives and the end-of-run screens, in the MainMenu and InGame scenes. The run's
	/// parts are driven where they call in: MissionsManager.SessionStarted as GameLogic.Reset calls it, the counted events
	/// as the avatar, items and NPCs send them (MissionEventFactory, GameEventDispatcher), SaveMissionsStateToGameData as
	/// GameLogic.EndGame calls it.
	/// </summary>
	public class MissionsTests : GameTest
	{
		public MissionsTests()
		{
			PlayerAccount.GameData = null;
			ConfigParams.Instance.LoadSettings();
			// A player who has played before: a run starts on the main track (no introduction).
			ConfigParams.Instance.IncrementPlaysCount();
		}

		private static MissionsManager Missions
		{
			get { return MonoBehaviorSingleton<MissionsManager>.Instance; }
		}

		private static GameData Data
		{
			get { return PlayerAccount.GameData; }
		}

		private static GUI3DPopup Popup
		{
			get { return GUI3DPopupManager.Instance.CurrentPopup; }
		}

		private static void Jumps(int count)
		{
			for (int i = 0; i < count; i++)
			{
				// Each call adds one, so Jumps(12) adds 12 to a jump mission's progress until it
				// completes.
				MissionEventFactory.DispatchMissionEvent("actionjump", 1);
			}
		}

		private static void Transition(string name)
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(name);
			PlayerLoop.Frames(30);
		}

		private static string State
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState; }
		}

		[Fact]
		public void MissionsProgressFromTheRunCompletePayAndAreReplacedAfterTheMissionCompleteScreen()
		{
			Load("InGame");
			Missions.SessionStarted();
			// A fresh account's three active missions, with the jump mission in slot 0.
			Assert.Equal(new[] { "jump", "distance", "skullies" }, Missions.GetActiveMissions().Select(m => m.identifier).ToArray());
			int cash = Data.PlayerSoftCash;

			Jumps(9);
			Assert.Equal(9, Missions.GetActiveMission(0).progress);
			Assert.Empty(Missions.GetActiveMissionsCompleted());
			// Nine jumps fall short. Three more pass the goal, yet progress stops at 10 rather
			// than 12.
			Jumps(3);

			Mission jump = Missions.GetActiveMission(0);
			Assert.True(jump.completed);
			Assert.Equal(10, jump.progress);
			// Completing a mission pays at once: 100 soft cash and one XP, and mission id 1 is
			// recorded as completed.
			Assert.Equal(cash + 100, Data.PlayerSoftCash);
			Assert.Equal(1, Data.CurrentXP);
			Assert.Contains(1, Data.GetCompletedMissions());
			// No new mission comes in yet, because the slot is refilled only after the
			// mission-complete screen.
			Assert.False(Missions.GetNewMissionsSinceSessionStarted());

			Transition("GoResult");
			// The first Fire1 press ends the result count. The second moves on to MissionComplete,
			// since a mission was completed.
			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			PlayerLoop.Frames(30);
			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			PlayerLoop.Frames(30);
			Assert.Equal("MissionComplete", State);
			// The completed mission still holds slot 0 while its screen shows.
			Assert.Same(jump, Missions.GetActiveMission(0));

			Transition("GoNext");
			Assert.Equal("Incentives", State);
			Assert.Equal("npckills", Missions.GetActiveMission(0).identifier);
			Assert.True(Missions.GetNewMissionsSinceSessionStarted());
			// GoNext puts npckills (id 4) in slot 0, and the saved progress keeps ids 2 and 3 for
			// the other slots.
			Assert.Equal(new[] { 4, 2, 3 }, Data.GetActiveMissionProgress().Select(p => p.id).ToArray());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ACoinPickedUpInTheRunCountsForTheSkulliesMission()
		{
			Load("InGame");
			PlayerLoop.Frames(2);
			Mission skullies = Missions.GetActiveMission(2);
			Assert.Equal("skullies", skullies.identifier);
			PlayerAvatar player = CharHelper.GetAvatar();
			// The coin is placed two units ahead along the player's forward axis so the running
			// avatar reaches it.
			Item coin = MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem("skully", player.trans.position + player.physics.Forward * 2f, Quaternion.identity, Vector3.one, false);

			// Frames run until the coin's object is no longer active, at most 30 of them.
			for (int i = 0; i < 30 && coin.gameObject.activeSelf; i++)
				PlayerLoop.Frame();
			Assert.Equal(1, skullies.progress);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARacerThatSpawnsInTheRunAndIsRunIntoCountsForTheNpcKillsMission()
		{
			Load("InGame");
			Missions.GetActiveMission(0).SkipMission();
			// Skipping the jump mission and starting a new session puts npckills in slot 0.
			Missions.SessionStarted();
			Mission kills = Missions.GetActiveMission(0);
			Assert.Equal("npckills", kills.identifier);
			// The player keeps to the side, away from the birds that come in the track's middle.
			Input.SetKey(KeyCode.LeftArrow, true);
			PlayerLoop.Frames(15);
			Input.SetKey(KeyCode.LeftArrow, false);
			// Left is held for 15 frames. Then 185 more frames pass so that racers appear on the
			// track.
			PlayerLoop.Frames(185);
			// First throws if no racer is active, which fails the test.
			NpcAvatar racer = UnityEngine.Object.FindObjectsOfType<NpcAvatar>().First(a => a.gameObject.activeInHierarchy);

			// The racer, slower than the player, put a few metres ahead in the player's path: the player runs into it.
			PlayerAvatar player = CharHelper.GetAvatar();
			racer.trans.position = player.trans.position + player.physics.Forward * 2f;
			// At most 60 frames run, stopping as soon as the racer is dead.
			for (int i = 0; i < 60 && racer.Alive; i++)
				PlayerLoop.Frame();
			Assert.False(racer.Alive);
			Assert.Equal(1, kills.progress);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AMissionsProgressIsKeptAcrossRunsAndSessionMissionsRestart()
		{
			Load("InGame");
			Missions.SessionStarted();
			Jumps(4);
			GameEventDispatcher.Dispatch(this, new MissionDistanceEvent("reacheddistance", 600, 600));
			Missions.SaveMissionsStateToGameData();
			// The state is copied into GameData and then saved, so the reload below can see it.
			Data.Save();

			// With GameData null, the next read loads what Save wrote.
			PlayerAccount.GameData = null;
			Assert.Equal(4, Data.GetActiveMissionsProgress(0).progress);
			Assert.Equal(600, Data.GetActiveMissionsProgress(1).progress);

			// The next run's start (GameLogic.Reset) restarts the session missions and keeps the others.
			Load("InGame");
			Assert.Equal(4, Missions.GetActiveMission(0).progress);
			// Jump progress 4 is kept, while the distance mission, being a session one, starts
			// again at 0.
			Assert.Equal(0, Missions.GetActiveMission(1).progress);
			// Six more jumps make 10, the jump goal seen in the first test.
			Jumps(6);
			Assert.True(Missions.GetActiveMission(0).completed);
		}

		[Fact]
		public void WhenEveryMissionIsDoneTheNextIterationStartsWithLargerGoals()
		{
			Load("InGame");
			Missions.SessionStarted();
			// Each round skips all three active missions, then starts a new session. After two
			// rounds the iteration counter is 1 and the completed list is empty again.
			for (int round = 0; round < 2; round++)
			{
				foreach (Mission m in Missions.GetActiveMissions())
				{
					m.SkipMission();
				}
				Missions.SessionStarted();
			}
			Assert.Equal(1, Data.MissionsIteration);
			Assert.Equal(new[] { "skip", "jump", "distance" }, Missions.GetActiveMissions().Select(m => m.identifier).ToArray());
			Mission jump = Missions.GetActiveMission(1);
			Assert.Equal(1, jump.iteration);
			// In iteration 1 a goal is the difficulty's base amount times 1.5, rounded. A base of
			// 10 would give 15.
			Assert.Equal(Mathf.RoundToInt(jump.amountPerDifficulty[jump.difficulty].amount * 1.5f), jump.ParameterAmount);
			Assert.Equal(2, Data.Level);
			Assert.Empty(Data.GetCompletedMissions());
		}

		[Fact]
		public void SkippingAMissionCostsHardCashAndGivesItsSlotToANewMission()
		{
			Load("MainMenu");
			Transition("GoMissions");
			GameObject slot = GameObject.Find("Mission0");
			GUI3DButton skip = slot.GetComponentInChildren<GUI3DButton>();
			// Seven hard cash covers one skip. The first skip leaves 2, so a skip costs 5.
			Data.PlayerHardCash = 7;

			// OnRelease is called directly instead of tapping, so no frames pass before the popup
			// is read.
			skip.OnRelease();
			Assert.Equal("SkipMission", Popup.name);
			// The popup carries the mission being skipped as its first parameter.
			Assert.Same(Missions.GetActiveMission(0), Popup.Params[0]);
			Popup.OkButton.OnRelease();
			PlayerLoop.Frames(30);

			Assert.Equal(2, Data.PlayerHardCash);
			Assert.Equal("npckills", Missions.GetActiveMission(0).identifier);
			Assert.Contains(1, Data.GetCompletedMissions());
			Assert.True(skip.IsVisible());

			skip.OnRelease();
			Popup.OkButton.OnRelease();
			PlayerLoop.Frames(30);
			Assert.Equal("npckills", Missions.GetActiveMission(0).identifier);
			// With only 2 left, the second skip changes nothing: the mission and the balance both
			// stay.
			Assert.Equal(2, Data.PlayerHardCash);

			// A shop mission that is not a skip one takes the slot: it is not offered for skipping.
			Data.PlayerHardCash = 100;
			// Two more skips at 5 each bring buyshield into slot 0, and the skip button hides for
			// it.
			for (int i = 0; i < 2; i++)
			{
				skip.OnRelease();
				Popup.OkButton.OnRelease();
				PlayerLoop.Frames(30);
			}
			Assert.Equal("buyshield", Missions.GetActiveMission(0).identifier);
			Assert.False(skip.IsVisible());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheTagPopupShowsTheMissionsNameAndTag()
		{
			Load("MainMenu");
			// Passing true includes inactive missions, so buyshield is found even though it is not
			// active.
			Mission buy = Missions.GetComponentsInChildren<Mission>(true).First(m => m.identifier == "buyshield");
			// The null is cast so that the ShowPopup overload taking a close callback is chosen.
			GUI3DPopupManager.Instance.ShowPopup("TaggedMission", (GUI3DPopupManager.OnCloseCallback)null, buy);
			PlayerLoop.Frame();
			Assert.Equal("Buy a shield", Popup.Title.Text);
			Assert.Equal("Shields are in the shop, under Boosts.", Popup.TextField.Text);
			Assert.True(buy.HasTag());
			Assert.False(Missions.GetActiveMission(0).HasTag());
		}

		[Fact]
		public void LevelsComeFromCompletedMissionsPayTheirRewardAndUnlockDifficulties()
		{
			Load("MainMenu");
			int level = 0;
			// The listener keeps the last level announced. It is removed before the asserts so it
			// does not outlive the test.
			OnGameEvent onLevelUp = (sender, e) => level = ((LevelUpEvent)e).Level;
			GameEventDispatcher.AddListener(LevelUpEvent.EVENT_ID, onLevelUp);
			int cash = Data.PlayerSoftCash;
			Assert.Equal(DifficultyType.Easy, MonoBehaviorSingleton<LevelUpManager>.Instance.UnlockedLevel);

			// Six skips on slot 0 complete enough missions to reach level 2.
			for (int i = 0; i < 6; i++)
			{
				Missions.SkipMission(Missions.GetActiveMission(0));
			}

			Assert.Equal(2, MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel);
			GameEventDispatcher.RemoveListener(LevelUpEvent.EVENT_ID, onLevelUp);
			Assert.Equal(2, level);
			Assert.Equal(DifficultyType.Normal, MonoBehaviorSingleton<LevelUpManager>.Instance.UnlockedLevel);
			// The check asks for at least 500 more without fixing the exact total.
			Assert.True(Data.PlayerSoftCash >= cash + 500);

			GUI3DPopupManager.Instance.ShowPopup("SelectDifficulty");
			PlayerLoop.Frame();
			Assert.True(GameObject.Find("Normal").GetComponent<GUI3DButton>().IsEnabled());
			Assert.False(GameObject.Find("Hard").GetComponent<GUI3DButton>().IsEnabled());
			// Normal is unlocked and Hard is still locked. The assert fixes the LevelNum text at
			// 5.
			Assert.Equal("5", GameObject.Find("LevelNum").GetComponent<GUI3DText>().Text);
		}

		[Fact]
		public void TheDailyRewardIsCreditedAndShownInTheMainMenu()
		{
			Social.localUser.Authenticate(ok => { });
			Data.LastDailyReward = DateTime.Now.Date.AddDays(-1);
			// A last reward yesterday after one day in a row makes today the second consecutive
			// day, so the menu credits 200 and counts 2.
			Data.ConsecutiveDays = 1;
			int cash = Data.PlayerSoftCash;

			Load("MainMenu");
			PlayerLoop.Frames(2);

			Assert.Equal(cash + 200, Data.PlayerSoftCash);
			Assert.Equal(DateTime.Now.Date, Data.LastDailyReward);
			Assert.Equal(2, ConfigParams.Instance.ConsecutiveDays);
			Assert.Equal("DailyReward", Popup.name);
			Assert.Equal("+200", GameObject.Find("SkulliesEarned").GetComponent<GUI3DText>().Text);
		}

		[Fact]
		public void IncentivesArePacedByPlaysAndSessionAndPickedByPriority()
		{
			Load("MainMenu");
			// Clearing the popup count means popups from earlier tests do not count toward the
			// session limit.
			IncentivesManager.ClearPopupsCount();
			IncentivesManager pacing = new GameObject("Pacing").AddComponent<IncentivesManager>();
			pacing.MinPlaysBetweenPopups = 2;
			pacing.MaxPlaysBetweenPopups = 4;
			pacing.MaxPopupsPerSession = 2;
			pacing.PlaysCountForReset = 2;
			pacing.Probability = 0;
			IncentivesManager.AddIncentive(new Incentive("TestA", null, 3, 0, 0, 1, "Info", "A", "A", 1, false, new Always()));
			// Always scores each incentive by its own Priority, so the choice comes down to that
			// value.
			IncentivesManager.AddIncentive(new Incentive("TestB", null, 2, 0, 0, 1, "Info", "B", "B", 5, false, new Always()));
			Func<int, string> check = plays =>
			{
				while (ConfigParams.Instance.PlaysCount < plays)
					ConfigParams.Instance.IncrementPlaysCount();
				if (!IncentivesManager.CheckForIncentive())
					return null;
				string name = IncentivesManager.LastIncentive.Name;
				IncentivesManager.ShowCurrentIncentive(null);
				Assert.Equal("Info", Popup.name);
				GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
				return name;
			};

			// Plays 0 and 3 show nothing, play 4 shows TestB, and play 8 shows TestA.
			Assert.Null(check(0));
			Assert.Null(check(3));
			Assert.Equal("TestB", check(4));
			Assert.Equal(5, PlayerPrefs.GetInt("TestB_ViewsCount", 0));
			Assert.Equal("TestA", check(8));
			// At 12 the first check shows nothing, but a second check at the same play count shows
			// TestA.
			Assert.Null(check(12));
			Assert.Equal("TestA", check(12));
			Assert.Equal(12, PlayerPrefs.GetInt("PlaysCountLastPopup", 0));
			// Only one popup is counted for the current session, although three were shown in all.
			Assert.Equal(1, PlayerPrefs.GetInt("PopupCountCurrentSession", 0));
		}

		private class Always : PriorityEvaluator
		{
			public override int Evaluate(Incentive incentive)
			{
				return incentive.Priority;
			}
		}

		[Fact]
		public void TheResultScreenCountsUpThenSnapsThenGoesOn()
		{
			Load("InGame");
			Missions.SessionStarted();
			// Forty coins give the skullies counter a target to count up to.
			CharHelper.GetAvatarFlags().collectedCoins = 40;
			CharHelper.GetAvatarFlags().collectedBucks = 3;
			Transition("GoResult");
			ValueCounterGUI skullies = GameObject.Find("Skullies").GetComponent<ValueCounterGUI>();
			GUI3DText shown = skullies.GetComponent<GUI3DText>();
			Assert.True(skullies.enabled);
			int partial = int.Parse(shown.Text);
			// Right after the transition the counter is partway, above 0 and below 40.
			Assert.InRange(partial, 1, 39);

			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			Assert.False(skullies.enabled);
			// One press stops the counter and snaps it to 40, and the screen stays on Result.
			Assert.Equal("40", shown.Text);
			Assert.Equal("Result", State);

			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			PlayerLoop.Frames(30);
			// The second press leaves Result. With no mission completed, it goes to Incentives
			// rather than MissionComplete.
			Assert.Equal("Incentives", State);
		}
	}
}
