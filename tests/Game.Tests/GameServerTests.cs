/*
 * Sends the game's server commands through the managers the Startup scene holds, to a server
 * started in-process for each test. The constructor starts the server, loads Startup and points
 * GarvaRoInfo's sandbox address at the server's Url; Dispose stops the server. Each request
 * answers through a callback some frames later, so RunUntil runs frames until the callback's
 * effect shows. The assertions check both the answers and, through server.Received, the arguments
 * each command carried.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game's server commands through its managers, as the Startup scene holds them, against the server stand-in
	/// started in-process on a free port (GarvaRoInfo's sandbox address points at it).
	/// </summary>
	public class GameServerTests : GameTest
	{
		/// <summary>
		/// One server per test instance, started in the constructor and stopped in Dispose.
		/// </summary>
		private readonly Server.GameServer server = new Server.GameServer();

		public GameServerTests()
		{
			// Port 0 lets the server pick a free port, which its Url then carries.
			server.Start(0);
			Load("Startup");
			GarvaRoInfo.Instance.backendAddressSandbox = server.Url;
		}

		public override void Dispose()
		{
			server.Stop();
			base.Dispose();
		}

		/// <summary>Runs frames until done() (a callback arrived), at most a few seconds of game time.</summary>
		private static void RunUntil(Func<bool> done)
		{
			// At most 3000 frames; the assert then fails with "no answer" instead of a later null
			// reference.
			for (int i = 0; i < 3000 && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done(), "no answer");
		}

		[Fact]
		public void LeaderboardTypesAddedAreListed()
		{
			bool? added = null;
			LeaderboardTypeManager.Instance.Add("time", "Best time", true, 0, -1, (res, str) => added = res);
			RunUntil(() => added != null);
			// The board added with lowToHigh true is the only type listed, with its id and name
			// kept.
			Assert.True(added);

			List<LeaderboardType> types = null;
			bool? listed = null;
			LeaderboardTypeManager.Instance.List((res, list) => { listed = res; types = list; });
			RunUntil(() => listed != null);

			Assert.True(listed);
			LeaderboardType type = Assert.Single(types);
			Assert.Equal("time", type.id);
			Assert.Equal("Best time", type.name);
			Assert.True(type.lowToHigh);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ScoresReportedAreReadBackByPageByFriendsAndById()
		{
			LeaderboardManager lb = LeaderboardManager.Instance;
			List<bool> reported = new List<bool>();
			// Three players on board "score" with 700, 600 and 500 as the ordering used below.
			lb.ReportScore("p1", "Ann", "score", 500, 3, (res, str) => reported.Add(res));
			lb.ReportScore("p2", "Bob", "score", 700, 1, (res, str) => reported.Add(res));
			lb.ReportScore("p3", "Cid", "score", 600, 2, (res, str) => reported.Add(res));
			List<GameLeaderboard> page = null, friends = null;
			int byId = -1;
			TimeSpan left = TimeSpan.Zero;
			// Asked with 1 and 2 on a board ordered 700, 600, 500, the server skips the top row
			// and answers the next two, ranked from 1.
			lb.GetScores("score", 1, 2, LeaderboardTime.ALL_TIME, (res, rows) => page = rows);
			// For p1 with friend p2, only those two players come back, best first; p3 is left out.
			lb.GetScoresFriends("score", LeaderboardTime.DAY, "p1", new[] { "p2" }, (res, rows) => friends = rows);
			lb.GetScoreById("p3", "score", (res, score) => byId = score);
			lb.GetTimeLeftToReset((res, ts) => left = ts);
			// Waits only on the last request sent; the asserts then take the earlier answers as
			// already in.
			RunUntil(() => left != TimeSpan.Zero);

			Assert.Equal(new[] { true, true, true }, reported);
			// The second page of one-row-per-player, best first: Cid (600) then Ann (500), ranked from the page start.
			Assert.Equal(new[] { "Cid", "Ann" }, page.ConvertAll(r => r.playerAlias));
			Assert.Equal(new[] { 1, 2 }, page.ConvertAll(r => r.rank));
			Assert.Equal("p3", page[0].playerId);
			Assert.Equal(600, page[0].score);
			// The player and the friends asked for only, best first.
			Assert.Equal(new[] { "Bob", "Ann" }, friends.ConvertAll(r => r.playerAlias));
			Assert.Equal(600, byId);
			// The time left before the reset lies between 0 and 7 days.
			Assert.InRange(left.TotalDays, 0, 7);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void PlayerInfoAndSessionLengthAreReported()
		{
			List<string> results = new List<string>();
			// Each answer is kept as "result text", so "True ok" means success with the server's
			// text.
			PlayerInfoManager.Instance.AddDevInfo("dev-1", "Android", "Pixel", "14", (res, str) => results.Add(res + " " + str));
			RunUntil(() => results.Count == 1);
			PlayerInfoManager.Instance.PlayerSessionStart("dev-1", (res, str) => results.Add(res + " " + str));
			RunUntil(() => results.Count == 2);

			Assert.Equal(new[] { "True ok", "True ok" }, results);
			// server.Received gives the argument lists of each command of that name, here the four
			// device fields.
			Assert.Equal(new[] { "dev-1", "Android", "Pixel", "14" }, Assert.Single(server.Received("adi")));
			// A first session reports itself with length 0.
			string[] first = Assert.Single(server.Received("pisl"));
			Assert.Equal("dev-1", first[0]);
			// Index 0 is the device and index 2 the length; index 1 is the session id compared
			// after the restart.
			Assert.Equal("0", first[2]);

			// The session ends, the game starts again: the next start reports the ended session under its own id.
			PlayerInfoManager.Instance.PlayerSessionEnd();
			// PlayerPrefs are reloaded and Startup loaded again, which acts as a new start that
			// still has the ended session stored.
			PlayerPrefs.Reload();
			Load("Startup");
			GarvaRoInfo.Instance.backendAddressSandbox = server.Url;
			PlayerInfoManager.Instance.PlayerSessionStart("dev-1", (res, str) => results.Add(res + " " + str));
			RunUntil(() => results.Count == 3);

			Assert.Equal(2, server.Received("pisl").Count);
			// The second report carries the first session's id.
			Assert.Equal(first[1], server.Received("pisl")[1][1]);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ServerDateIsTheServersUtcDate()
		{
			DateTime? date = null;
			ServerDate.Instance.GetServerDate(d => date = d);
			RunUntil(() => date != null);

			// The server's date is within 2 seconds of UtcNow.
			Assert.InRange((DateTime.UtcNow - date.Value).TotalSeconds, -2, 2);
		}

		[Fact]
		public void ReceiptCheckAnswersNotValid()
		{
			bool? done = null, valid = null;
			// The server answers the check (res true) but finds the receipt not valid.
			ReceiptValidator.Instance.ValidateReceipt("eyAicHVyY2hhc2UtaW5mbyIgPSAieCI7IH0=", true, (res, isValid) => { done = res; valid = isValid; });
			RunUntil(() => done != null);

			Assert.True(done);
			Assert.False(valid);
		}

		[Fact]
		public void StartupQueryFillsStartupInfoManager()
		{
			// A mob challenge running now, put on the server as the admin console does it (a token, then fmi).
			string token = null;
			bool? added = null;
			CmdGetToken.GetToken((res, str) => token = str);
			// The command only moves forward when its Update runs, so the predicate calls Update
			// on each frame.
			RunUntil(() => { CmdGetToken.Update(); return token != null; });
			// Started a day ago and lasting 3 days, the challenge is running now.
			BeldeToData mob = new BeldeToData { ChallengeId = 7, QualifObjective = 10, StartDate = DateUtil.ConvertToInt32(DateTime.UtcNow.AddDays(-1)), ChallengeDurationInDays = 3 };
			CmdBeldeToAddChallenge.AddChallenge(mob.Encode(), token, (res, str) => added = res);
			RunUntil(() => { CmdBeldeToAddChallenge.Update(); return added != null; });
			// Cleared so that availability can only come from the query below.
			StartupInfoManager.StartupInfo = null;

			bool? answered = null;
			StartupQuery.SendStartupInfoAllButGameData("dev-1", "player-1", BeldeToLanguage.DEFAULT, (res, info) => answered = res);
			RunUntil(() => answered != null);

			Assert.True(answered);
			Assert.True(StartupInfoManager.IsStartupInfoAvailable());
			Assert.Equal(7, StartupInfoManager.StartupInfo.mobCurrent.ChallengeId);
			Assert.True(StartupInfoManager.StartupInfo.interstitialsEnabled);

			// A mobs-only query keeps the settings.
			answered = null;
			// A query for mobs only leaves interstitialsEnabled as the full query set it.
			StartupQuery.SendStartupInfoBeldeTosOnly("dev-1", "player-1", BeldeToLanguage.DEFAULT, (res, info) => answered = res);
			RunUntil(() => answered != null);
			Assert.True(StartupInfoManager.StartupInfo.interstitialsEnabled);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void WithTheServerDownEveryCallbackGetsFalse()
		{
			// The server is stopped before any request, so every callback must report failure.
			server.Stop();
			List<bool> results = new List<bool>();
			LeaderboardTypeManager.Instance.List((res, list) => results.Add(res));
			RunUntil(() => results.Count == 1);
			LeaderboardManager.Instance.ReportScore("p1", "Ann", "score", 500, 3, (res, str) => results.Add(res));
			LeaderboardManager.Instance.GetScores("score", 0, 10, LeaderboardTime.DAY, (res, rows) => results.Add(res));
			LeaderboardManager.Instance.GetScoreById("p1", "score", (res, score) => results.Add(res));
			LeaderboardManager.Instance.GetTimeLeftToReset((res, ts) => results.Add(res));
			RunUntil(() => results.Count == 5);
			PlayerInfoManager.Instance.AddDevInfo("dev-1", "Android", "Pixel", "14", (res, str) => results.Add(res));
			RunUntil(() => results.Count == 6);
			DateTime? date = null;
			ServerDate.Instance.GetServerDate(d => date = d);
			ReceiptValidator.Instance.ValidateReceipt("eA==", true, (res, isValid) => results.Add(res));
			// The date callback adds nothing to results, so it is waited on separately; it answers
			// DateTime.MinValue.
			RunUntil(() => results.Count == 7 && date != null);
			StartupQuery.SendStartupInfoAll("dev-1", "player-1", BeldeToLanguage.DEFAULT, (res, info) => results.Add(res));
			RunUntil(() => results.Count == 8);

			Assert.All(results, Assert.False);
			Assert.Equal(DateTime.MinValue, date);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AScoreOutsideItsBoardsRangeIsRefused()
		{
			bool? added = null;
			// A board limited to 0..100, so the score 1000 is refused with the server's "score out
			// of range" text.
			LeaderboardTypeManager.Instance.Add("laps", "Laps", false, 0, 100, (res, str) => added = res);
			RunUntil(() => added != null);
			string answer = null;
			bool? reported = null;
			LeaderboardManager.Instance.ReportScore("p1", "Ann", "laps", 1000, 1, (res, str) => { reported = res; answer = str; });
			RunUntil(() => reported != null);

			Assert.False(reported);
			Assert.Equal("score out of range", answer);
		}
	}
}
