/*
 * Tests the leaderboard, achievement and player-info reports through the game's own managers. Each
 * test starts the Startup scene on a chosen platform against an in-process server, then runs
 * frames until a callback, a PlayerPrefs key, a command the server received or a log line shows
 * the outcome. The constructor starts the server and clears the back-end's static fields, so each
 * test begins as a new run of the game. Start must set the platform and the server address before
 * it loads the scene. Dispose stops whichever server is current and sets the static Application
 * values back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The leaderboards, achievements and player-info reports (SolnoLio) as the Startup scene holds them, on the platform
	/// each test runs as, against the server stand-in started in-process on a free port.
	/// </summary>
	public class PlatformTests : GameTest
	{
		/// <summary>
		/// Not readonly: the retry tests stop this server and put a new one on the same port, and
		/// Dispose then stops that new one.
		/// </summary>
		private Server.GameServer server = new Server.GameServer();

		public PlatformTests()
		{
			// Port 0 lets the server take any free port; Url and Port are read from it afterwards.
			server.Start(0);
			ResetSolnoLio();
		}

		public override void Dispose()
		{
			server.Stop();
			Host.Scenes.ServerAddress = null;
			// Application.platform and internetReachability are static and outlive the test, so
			// they are set back here for the next one.
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			base.Dispose();
		}

		/// <summary>The SolnoLio hub is static, as for the lifetime of the game: each test starts it as a new run of the game does.</summary>
		internal static void ResetSolnoLio()
		{
			// Only static non-public fields declared on the back-end type are cleared: value types
			// get a default instance from Activator.CreateInstance, and reference types get null.
			foreach (FieldInfo field in typeof(SolnoLioLeaderboardsAndAchievementsBackEnd).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
		}

		/// <summary>Starts the game on a platform: the Startup scene, pointed at the server stand-in.</summary>
		private void Start(RuntimePlatform platform)
		{
			// Set before Load, because the scene's start depends on it: on LinuxPlayer no backend
			// is created, as the desktop test shows.
			Application.platform = platform;
			Host.Scenes.ServerAddress = server.Url;
			Load("Startup");
		}

		/// <summary>Runs frames until done(), at most about a minute of game time (score passes run every 6 s).</summary>
		internal static void RunUntil(Func<bool> done)
		{
			// The bound counts frames, not seconds; done() is checked once more after the loop, so
			// running out of frames fails with "no answer".
			for (int i = 0; i < 4000 && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done(), "no answer");
		}

		private static string PendingKey(string lbId)
		{
			// For example, player "Ann" and board "score" give "user:Ann:lb:score", holding
			// "score,level" such as "900,4".
			return string.Format("user:{0}:lb:{1}", GamePlayer.PlayerName, lbId);
		}

		/// <summary>The player's best score on the board as the server has it, or null when it has none.</summary>
		private static int? ScoreById(string playerId, string lbId)
		{
			bool? res = null;
			int score = 0;
			LeaderboardManager.Instance.GetScoreById(playerId, lbId, (ok, s) => { res = ok; score = s; });
			RunUntil(() => res != null);
			// A failed read maps to null, which the tests take as "the server has no score for
			// this player".
			return res == true ? score : (int?)null;
		}

		/// <summary>The board's first page (read once in a test: the manager keeps a page for 20 s).</summary>
		private static List<GameLeaderboard> Board(string lbId)
		{
			List<GameLeaderboard> rows = null;
			// A null list becomes an empty one, so the wait still ends and the caller's
			// Assert.Single reports the failure.
			LeaderboardManager.Instance.GetScores(lbId, 0, 10, LeaderboardTime.ALL_TIME, (res, lbs) => rows = lbs ?? new List<GameLeaderboard>());
			RunUntil(() => rows != null);
			return rows;
		}

		[Fact]
		public void TheScoreLeftFromTheLastRunIsSentAtStartAndOnlyABetterOneAfter()
		{
			GamePlayer.PlayerName = "Ann";
			// A pending score left from the last run; its key vanishing after Start shows it was
			// sent.
			PlayerPrefs.SetString("user:Ann:lb:score", "900,4");
			Start(RuntimePlatform.Android);
			RunUntil(() => !PlayerPrefs.HasKey("user:Ann:lb:score"));

			// 800 is below the 900 already sent, so only the 1000 should reach the server.
			SolnoLioLeaderboards.Instance.ReportScore("score", 800, 5);
			SolnoLioLeaderboards.Instance.ReportScore("score", 1000, 6);
			RunUntil(() => ScoreById(GamePlayer.PlayerId, "score") == 1000);

			// A single row: the board holds one best score per player.
			GameLeaderboard row = Assert.Single(Board("score"));
			Assert.Equal("Ann", row.playerAlias);
			Assert.Equal(GamePlayer.PlayerId, row.playerId);
			// The level and the date of the report read back in their places.
			Assert.Equal(6, row.playerLevel);
			Assert.InRange((DateTime.UtcNow - row.date).TotalMinutes, -1, 1);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AScoreMadeOfflineWaitsOnTheDeviceUntilThePendingScoresAreSent()
		{
			Start(RuntimePlatform.Android);
			PlayerLoop.Frames(5);
			// Offline when the score is reported, so it is kept on the device as "500,2".
			Application.internetReachability = NetworkReachability.NotReachable;
			SolnoLioLeaderboards.Instance.ReportScore("score", 500, 2);
			// Enough frames for a 6 s score pass to run and find no network.
			PlayerLoop.Frames(400);

			Assert.Equal("500,2", PlayerPrefs.GetString(PendingKey("score"), null));
			Assert.Null(ScoreById(GamePlayer.PlayerId, "score"));

			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			bool? sent = null;
			SolnoLioLeaderboards.Instance.ReportPendingScores((ok, err) => sent = ok);
			RunUntil(() => sent != null);

			Assert.True(sent);
			Assert.False(PlayerPrefs.HasKey(PendingKey("score")));
			Assert.Equal(500, Assert.Single(Board("score")).score);
		}

		[Fact]
		public void AScoreTheServerRefusesIsKeptForLaterAndDroppedAtTheFifthFailure()
		{
			Start(RuntimePlatform.Android);
			bool? added = null;
			// Registers the board on the server; as the kept key shows, the 1000 reported next is
			// refused by it.
			LeaderboardTypeManager.Instance.Add("score", "Score", false, 0, 100, (res, str) => added = res);
			RunUntil(() => added != null);

			SolnoLioLeaderboards.Instance.ReportScore("score", 1000, 3);
			RunUntil(() => PlayerPrefs.HasKey(PendingKey("score")));
			// The pass that made the first try ends 6 s later.
			PlayerLoop.Frames(400);
			// The first failure came from the pass that ReportScore started, so passes two to five
			// come from this loop. The entry stays unchanged before each pass, and the fifth
			// failure removes it.
			for (int failures = 2; failures <= 5; failures++)
			{
				Assert.Equal("1000,3", PlayerPrefs.GetString(PendingKey("score"), null));
				bool? pass = null;
				SolnoLioLeaderboards.Instance.ReportPendingScores((ok, err) => pass = ok);
				RunUntil(() => pass != null);
			}

			Assert.False(PlayerPrefs.HasKey(PendingKey("score")));
			Assert.Null(ScoreById(GamePlayer.PlayerId, "score"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ALowToHighBoardKeepsItsLowestScoreAndListsTheLowestFirst()
		{
			Start(RuntimePlatform.Android);
			bool? added = null;
			// A board ranked lowest first; the client's own flag at index 0 is set as well, so
			// both sides treat lower scores as better.
			LeaderboardTypeManager.Instance.Add("score", "Best time", true, 0, -1, (res, str) => added = res);
			RunUntil(() => added != null);
			SolnoLioLeaderboards.Instance.lowToHighOrder[0] = true;
			bool? bob = null;
			// A second player, "p2", is reported straight through the manager, with 85 between the
			// player's scores.
			LeaderboardManager.Instance.ReportScore("p2", "Bob", "score", 85, 1, (res, str) => bob = res);
			RunUntil(() => bob != null);

			SolnoLioLeaderboards.Instance.ReportScore("score", 90, 1);
			RunUntil(() => ScoreById(GamePlayer.PlayerId, "score") == 90);
			// On this board 95 is worse than the kept 90 and 80 is better, so the server should
			// end at 80.
			SolnoLioLeaderboards.Instance.ReportScore("score", 95, 1);
			SolnoLioLeaderboards.Instance.ReportScore("score", 80, 1);
			RunUntil(() => ScoreById(GamePlayer.PlayerId, "score") == 80);
			List<GameLeaderboard> friends = null;
			LeaderboardManager.Instance.GetScoresFriends("score", LeaderboardTime.ALL_TIME, GamePlayer.PlayerId, new[] { "p2" }, (res, lbs) => friends = lbs);
			RunUntil(() => friends != null);

			// Lowest first: the player's 80, then Bob's 85.
			Assert.Equal(new[] { 80, 85 }, friends.ConvertAll(r => r.score));
			Assert.Equal(new[] { GamePlayer.PlayerId, "p2" }, friends.ConvertAll(r => r.playerId));
		}

		[Fact]
		public void AnAchievementUnlockedReachesThePlatformAndIsLoadedBackNextRun()
		{
			// Unity's in-memory social platform; the same instance is given again for the second
			// run, so the unlock done in the first run is still there.
			Local platform = new Local();
			Social.Active = platform;
			Start(RuntimePlatform.IPhonePlayer);
			PlayerLoop.Frames(5);
			Assert.True(SolnoLioLeaderboardsAndAchievementsBackEnd.IsLoggedIn());
			Assert.False(SolnoLioAchievements.Instance.HasAchievement("achievement1"));

			List<bool> results = new List<bool>();
			SolnoLioAchievements.Instance.UnlockAchievement("achievement1", (ok, err) => results.Add(ok));
			PlayerLoop.Frames(200);

			Assert.Equal(new[] { true }, results);
			IAchievement[] onPlatform = null;
			Social.LoadAchievements(achs => onPlatform = achs);
			IAchievement unlocked = Assert.Single(onPlatform);
			Assert.Equal("achievement1", unlocked.id);
			Assert.True(unlocked.completed);
			// No pending achievement is kept on the device once the platform has taken it.
			Assert.False(PlayerPrefs.HasKey(string.Format("user:{0}:ach:achievement1", GamePlayer.PlayerName)));

			// The next run of the game loads it from the platform.
			PlayerLoop.Reset();
			// A new run of the game: a reset loop, cleared static back-end fields, the same
			// platform and the scenes registered again.
			ResetSolnoLio();
			Social.Active = platform;
			Host.Scenes.RegisterAll();
			Start(RuntimePlatform.IPhonePlayer);
			PlayerLoop.Frames(5);

			Assert.True(SolnoLioAchievements.Instance.HasAchievement("achievement1"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void OnTheDesktopThereIsNoBackendAndNothingIsReported()
		{
			Start(RuntimePlatform.LinuxPlayer);
			PlayerLoop.Frames(5);

			Assert.Null(SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase());
			Assert.False(SolnoLioLeaderboardsAndAchievementsBackEnd.IsLoggedIn());
			SolnoLioLeaderboards.Instance.ReportScore("score", 500, 2);
			bool? unlocked = null;
			SolnoLioAchievements.Instance.UnlockAchievement("achievement1", (ok, err) => unlocked = ok);
			SolnoLioPlayerInfoManager.Instance.AddDevInfo("dev-1", "Linux", "PC", "1");
			// Past a 6 s pass, so a pending score would have been written by now if any report
			// were taken.
			PlayerLoop.Frames(400);

			Assert.False(PlayerPrefs.HasKey(PendingKey("score")));
			Assert.Null(unlocked);
			Assert.False(SolnoLioAchievements.Instance.HasAchievement("achievement1"));
			Assert.Null(ScoreById(GamePlayer.PlayerId, "score"));
			// "adi" is the command the server records for AddDevInfo, as the queued-reports test
			// shows.
			Assert.Empty(server.Received("adi"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARunsNewBestGoesToTheLeaderboardAtTheRunsEndAndIsRecordedAsSent()
		{
			Start(RuntimePlatform.Android);
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			PlayerLoop.Frames(300);
			// Ends the run without the resurrect offer, which leads to the result screen.
			MonoBehaviorSingleton<GameLogic>.Instance.EndGameNoResurrect();
			Assert.True(PlayerAccount.GameData.GetHighscore() > 0);
			Assert.False(PlayerAccount.GameData.HighscoreSent);

			// The result screen saves the run's score again as it counts it up (MetersCounter); the best is sent.
			RunUntil(() => PlayerAccount.GameData.HighscoreSent);
			Assert.Equal(PlayerAccount.GameData.GetHighscore(), ScoreById(GamePlayer.PlayerId, "score"));
			// A player who never signed in sends it under the device's id, not the default Facebook id.
			Assert.Equal(SystemInfo.deviceUniqueIdentifier, GamePlayer.PlayerId);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheReportsQueuedAreSentOneAfterAnother()
		{
			Start(RuntimePlatform.Android);
			SolnoLioPlayerInfoManager reports = SolnoLioPlayerInfoManager.Instance;
			reports.AddDevInfo("dev-1", "Android", "Pixel", "14");
			reports.AddItemBuyInfo("dev-1", 200, 150);
			reports.AddItemBuyInfo("dev-1", 201, 300);
			reports.InsertVar("dev-1", "runs", "3", null, null);
			reports.PlayerSessionStart("dev-1");
			// The session start is queued last, and reports go one after another, so its arrival
			// means that every earlier report has been sent.
			RunUntil(() => server.Received("pisl").Count == 1);

			Assert.Equal(new[] { "dev-1", "Android", "Pixel", "14" }, Assert.Single(server.Received("adi")));
			// Field 1 is the item id, and the two arrive in the order they were queued.
			Assert.Equal(new[] { "200", "201" }, server.Received("pib").ConvertAll(f => f[1]));
			Assert.Equal(new[] { "3" }, server.PlayerVar("dev-1", "runs"));
			// A first session reports itself with length 0.
			Assert.Equal("0", server.Received("pisl")[0][2]);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AReportIsSentAgainUntilTheServerAnswers()
		{
			Start(RuntimePlatform.Android);
			// The client keeps the old address, so the new server has to listen on the same port.
			int port = server.Port;
			server.Stop();
			SolnoLioPlayerInfoManager.Instance.AddDevInfo("dev-1", "Android", "Pixel", "14");
			// The first try fails at once; the next is 2 s later.
			PlayerLoop.Frames(60);
			server = new Server.GameServer();
			server.Start(port);
			RunUntil(() => server.Received("adi").Count > 0);
			// Extra frames show that the report is not sent again once the server has answered.
			PlayerLoop.Frames(300);

			Assert.Single(server.Received("adi"));
		}

		[Fact]
		public void AReportThatKeepsFailingIsDroppedAndTheNextOneIsSent()
		{
			Start(RuntimePlatform.Android);
			int port = server.Port;
			server.Stop();
			SolnoLioPlayerInfoManager.Instance.AddDevInfo("dev-1", "Android", "Pixel", "14");
			SolnoLioPlayerInfoManager.Instance.AddItemBuyInfo("dev-1", 200, 150);
			int logged = Debug.Lines.Count;
			// Waits until the device-info report has used up its tries; the buy report stays
			// queued behind it.
			RunUntil(() => Debug.Lines.FindIndex(logged, l => l.Contains("Cmd: ADD_DEV_INFO exceeds the number of attemps")) >= 0);
			server = new Server.GameServer();
			server.Start(port);
			RunUntil(() => server.Received("pib").Count > 0);

			// The dropped report never reached the server; only the one queued after it did.
			Assert.Empty(server.Received("adi"));
			Assert.Equal("200", Assert.Single(server.Received("pib"))[1]);
		}

		[Fact]
		public void AReportDroppedWhileTheDeviceIsOfflineLetsTheNextReportsGoOnceItIsBack()
		{
			Start(RuntimePlatform.Android);
			int port = server.Port;
			server.Stop();
			SolnoLioPlayerInfoManager.Instance.AddDevInfo("dev-1", "Android", "Pixel", "14");
			// Offline when the buy report is queued, while the device-info report is still
			// retrying.
			Application.internetReachability = NetworkReachability.NotReachable;
			SolnoLioPlayerInfoManager.Instance.AddItemBuyInfo("dev-1", 200, 150);
			int logged = Debug.Lines.Count;
			RunUntil(() => Debug.Lines.FindIndex(logged, l => l.Contains("Cmd: ADD_DEV_INFO exceeds the number of attemps")) >= 0);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			server = new Server.GameServer();
			server.Start(port);
			SolnoLioPlayerInfoManager.Instance.InsertVar("dev-1", "runs", "3", null, null);
			RunUntil(() => server.PlayerVar("dev-1", "runs") != null);

			// Both the buy report queued while offline and the variable queued after the network
			// came back reach the server.
			Assert.Equal("200", Assert.Single(server.Received("pib"))[1]);
			Assert.Equal(new[] { "3" }, server.PlayerVar("dev-1", "runs"));
		}
	}
}
