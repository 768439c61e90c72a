/*
 * Drives the debug tester scenes on a simulated Android build against a local game server that
 * each test starts. Open loads a tester scene after Startup. The helpers read the GUI lines
 * recorded in the last frame, type into fields, press buttons by caption and wait with RunUntil.
 * Results are checked on the screen, in Debug.Lines or in what the server received. Dispose stops
 * the server and restores the platform, the server address and the Google Plus state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The debug screens over the game's server, SolnoLio and the social platform, each in its host scene after Startup:
	/// their buttons pressed and their results read on the screen, the log or the server stand-in.
	/// </summary>
	public class PlatformTesterTests : GameTest
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own server and its own
		/// record of requests.
		/// </summary>
		private readonly Server.GameServer server = new Server.GameServer();

		public PlatformTesterTests()
		{
			server.Start(0);
			PlatformTests.ResetSolnoLio();
			// The scenes are pointed at this server's Url, so the requests the testers send reach
			// it and can be read back with Received.
			Host.Scenes.ServerAddress = server.Url;
		}

		public override void Dispose()
		{
			server.Stop();
			Host.Scenes.ServerAddress = null;
			// Open switches the platform to Android; here it is set back to the Linux player so
			// later tests do not inherit it.
			Application.platform = RuntimePlatform.LinuxPlayer;
			GooglePlusManager.Reset();
			base.Dispose();
		}

		/// <summary>Starts the game as the Android build and opens a tester scene.</summary>
		private static void Open(string scene)
		{
			// The platform is set before Startup so the whole start runs as the Android build.
			Application.platform = RuntimePlatform.Android;
			Load("Startup");
			// The start goes on to the main menu; the debug screens are opened from there.
			PlayerLoop.Frames(30);
			Load(scene);
			PlayerLoop.Frame();
		}

		/// <summary>
		/// These are the lines the GUI drew in the last frame, in draw order. Each carries a tag
		/// such as [label], [button], [field N], [box] or [toggle...], and the helpers below match
		/// them by exact text.
		/// </summary>
		private static IReadOnlyList<string> Screen { get { return GUIRecorder.LastFrame; } }

		private static bool Shows(string line) { return Screen.Contains(line); }

		private static bool Waiting { get { return Shows("[box] Waiting..."); } }

		/// <summary>
		/// Returns the index of the first line equal to line at or after from. It throws when there
		/// is none, so a missing label fails the test at once instead of acting on the wrong row.
		/// </summary>
		private static int After(string line, int from)
		{
			for (int i = from; i < Screen.Count; i++)
				if (Screen[i] == line) return i;
			throw new Exception("not on the screen: " + line);
		}

		/// <summary>Types text into the field under label, in the box titled title.</summary>
		private static void Type(string title, string label, string text)
		{
			// Finds the box title, then the field label after it, then the first field line after
			// that. This is how labels shared by several boxes, such as Leaderboard Id or Dev Id,
			// are told apart.
			int i = After("[label] " + label, After("[label] " + title, 0));
			while (!Screen[i].StartsWith("[field ")) i++;
			// A line starting "[field 3]" gives the id 3: the text from index 7, just past "[field
			// ", up to the first ']'.
			GUIRecorder.QueueText(int.Parse(Screen[i].Substring(7, Screen[i].IndexOf(']') - 7)), text);
			PlayerLoop.Frame();
		}

		private static void Press(string caption)
		{
			// The caption must be drawn as a button or as a toggle this frame; otherwise the
			// queued press would never be taken.
			Assert.Contains(Screen, l => l == "[button] " + caption || l.StartsWith("[toggle") && l.EndsWith("] " + caption));
			GUIRecorder.QueuePress(caption);
			PlayerLoop.Frames(2);
		}

		private static void RunUntil(Func<bool> done) { PlatformTests.RunUntil(done); }

		/// <summary>
		/// True if any log line written at or after index from contains text; tests take
		/// Debug.Lines.Count before an action so they look only at what that action logged.
		/// </summary>
		private static bool Logged(int from, string text)
		{
			return Debug.Lines.Skip(from).Any(l => l.Contains(text));
		}

		[Fact]
		public void ServerTesters()
		{
			Open("ServerTesters");
			Press("Get Server Date");
			RunUntil(() => !Waiting);
			// The server's UTC date, to the day (dd/MM/yyyy HH:mm:ss).
			Assert.StartsWith("[label] Server Date: " + DateTime.UtcNow.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), Screen.First(l => l.StartsWith("[label] Server Date:")));

			Press("Validate Valid Receipt");
			RunUntil(() => !Waiting);
			// The server stand-in accepts no receipt.
			Assert.Contains("[label] Validate Result: INVALID", Screen);

			Press("Add Leaderboard");
			Type("Leaderboard Type Manager", "Id", "time");
			Type("Leaderboard Type Manager", "Name", "Best time");
			Press("Low To High");
			Press("Save");
			RunUntil(() => Shows("[label] Result: Ok"));
			Press("Close");
			Press("List Leaderboards");
			RunUntil(() => !Waiting);
			// A listed leaderboard shows as three consecutive labels: its id, its name, then the
			// flag set by Low To High.
			int row = After("[label] time", 0);
			Assert.Equal("[label] Best time", Screen[row + 1]);
			Assert.Equal("[label] True", Screen[row + 2]);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void LeaderboardTesters()
		{
			Open("LeaderboardTesters");
			// The Game Center tester works over the platform's social service (on Android, the Google Play one).
			Social.localUser.Authenticate(null);
			Social.ReportScore(300, "score", null);

			Type("Leaderboard Type Manager", "User Id", "p1");
			Type("Leaderboard Type Manager", "Player Alias", "Ann");
			Type("Leaderboard Type Manager", "Leaderboard Id", "score");
			Type("Leaderboard Type Manager", "Score", "500");
			Press("Add Score");
			RunUntil(() => !Waiting);

			Type("Leaderboard Manager", "Leaderboard Id", "score");
			Press("Get Scores");
			RunUntil(() => !Waiting);
			int row = After("[label] p1", 0);
			Assert.Equal("[label] 500", Screen[row + 1]);

			int logged = Debug.Lines.Count;
			Press("Send Commands");
			// The test waits for the third time-left answer; the other replies checked below are
			// expected to be logged by then.
			RunUntil(() => Debug.Lines.Skip(logged).Count(l => l.StartsWith("onGetTimeLeftToResetRes. res: True")) == 3);
			Assert.True(Logged(logged, "onGetScoresFriends. res: True"));
			Assert.True(Logged(logged, "onGetScoresRes. res: True"));
			Assert.True(Logged(logged, "onGetScoreByIdRes. res: False"));

			// The Game Center tester, over the platform's social service.
			logged = Debug.Lines.Count;
			Press("Login");
			Assert.True(Logged(logged, "Login: True"));
			Press("Get Leaderboards");
			Assert.True(Logged(logged, "0. local-user: 300"));
			Press("Show Leaderboards");
			Assert.True(Logged(logged, "ShowLeaderboardUI"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void PlayerInfoTesters()
		{
			Open("PlayerInfoTesters");
			Type("Player Info", "Player Id", "p1");
			Type("Player Info", "Player Name", "Ann");
			Type("Player Info", "Player UserName", "ann");
			Type("Player Info", "Is Male? (true or false)", "false");
			Type("Player Info", "Birthdate (DDMMYYYY)", "24121990");
			Type("Player Info", "e-Mail", "ann@example.com");
			Press("Add Info");
			RunUntil(() => !Waiting);
			string[] info = Assert.Single(server.Received("api"));
			// The first seven fields sent are checked: the typed id, then the device's own
			// identifier, then name, user name, sex sent as "f" for false, birthdate and e-mail.
			Assert.Equal(new[] { "p1", SystemInfo.deviceUniqueIdentifier, "Ann", "ann", "f", "24121990", "ann@example.com" }, info.Take(7));

			Type("Player Info", "Device Id", "dev-1");
			Press("Session Start");
			RunUntil(() => !Waiting);
			Assert.Equal("dev-1", Assert.Single(server.Received("pisl"))[0]);
			Press("Session End");
			Assert.False(Waiting);
			Assert.True(PlayerPrefs.HasKey("SessionLen"));

			Type("Buy Item and Virtual Currency", "Dev Id", "dev-1");
			Type("Buy Item and Virtual Currency", "Item Id / Virtual Currency Id", "200");
			Type("Buy Item and Virtual Currency", "Price", "150");
			Press("Buy Item");
			RunUntil(() => !Waiting);
			Press("Buy Virtual Currency");
			RunUntil(() => !Waiting);
			Assert.Equal(new[] { "dev-1", "200", "150" }, Assert.Single(server.Received("pib")));
			// The same price of 150 reaches the server as 15000 when buying virtual currency, 100
			// times the typed value.
			Assert.Equal(new[] { "dev-1", "200", "15000" }, Assert.Single(server.Received("pvcb")));
			// An empty field gives 0.
			Type("Buy Item and Virtual Currency", "Price", "");
			Press("Buy Item");
			RunUntil(() => !Waiting);
			Assert.Equal(new[] { "dev-1", "200", "0" }, server.Received("pib")[1]);

			Type("Insert or Update Variable", "Dev Id", "dev-1");
			Type("Insert or Update Variable", "Var Name", "runs");
			Type("Insert or Update Variable", "Param 1", "3");
			Press("Insert Var");
			RunUntil(() => !Waiting);
			Type("Insert or Update Variable", "Param 1", "4");
			Press("Update Var");
			RunUntil(() => !Waiting);
			Assert.Equal(new[] { "4" }, server.PlayerVar("dev-1", "runs"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void SolnoLioTesters()
		{
			Open("SolnoLioTesters");
			Type("Leaderboard Type Manager", "User Id", "p7");
			Type("Leaderboard Type Manager", "Leaderboard Id", "score");
			Type("Leaderboard Type Manager", "Score", "1234");
			Press("Add Score");
			RunUntil(() => !Waiting);
			int logged = Debug.Lines.Count;
			Type("Leaderboard Type Manager", "Score", "2000");
			Press("Add Score Offline");
			Assert.True(Logged(logged, "[SolnoLio] Leaderboards checkScoreQueue."));
			int? best = null;
			// Each check asks LeaderboardManager for p7's score and steps frames until that answer
			// arrives; the outer wait repeats until the offline score of 2000 comes back.
			RunUntil(() =>
			{
				bool? res = null;
				LeaderboardManager.Instance.GetScoreById("p7", "score", (ok, s) => { res = ok; best = s; });
				RunUntil(() => res != null);
				return best == 2000;
			});

			Press("Send Data");
			RunUntil(() => server.Received("adi").Count == 1);
			// Send Data posts the purchases queued so far, and their item ids arrive as 1 to 4 in
			// order.
			Assert.Equal(new[] { "1", "2", "3", "4" }, server.Received("pib").ConvertAll(f => f[1]));

			Type("Dev Info", "Device Id", "dev-2");
			Type("Dev Info", "Platform Name", "Android");
			Press("Add Info");
			RunUntil(() => server.Received("adi").Count == 2);
			Assert.Equal("dev-2", server.Received("adi")[1][0]);

			logged = Debug.Lines.Count;
			Press("Log Event");
			Assert.True(Logged(logged, "[Stats] MAIN_MENU_BUTTON: TEST"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void SocialTester()
		{
			GooglePlusManager.Reset();
			GooglePlusManager.friends.Add(new SocialUserFriend { Id = "f1", Name = "Bob" });
			Open("SocialTester");
			// The Android build's platform, Google Play.
			((GPSPlatform)Social.Active).AddAchievementDescription("first", "First run", "Ran once");

			Press("Authenticate");
			Assert.Contains("[label] Status: authenticated", Screen);
			Press("Load friends");
			Assert.Contains("[label] Bob", Screen);
			Social.ReportProgress("first", 50, null);
			Press("Load achievements");
			Assert.Contains("[label] Progress: 50%", Screen);
			Press("Achieve something");
			Assert.Contains("[label] YOU GOT IT!", Screen);
			Press("Submit Score");
			Assert.Contains("[label] Score submitted!", Screen);
			Press("Load Scores");
			// The score of 10 from Submit Score is the only entry, so it ranks 1 of 1.
			Assert.Contains("[label] Rank: 1 of 1", Screen);
			Assert.Contains("[label] > 1. 10", Screen);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
