/*
 * Drives the main menu's friends leaderboard from start to finish. The constructor starts an
 * in-process game server on port 0, and the test points the scenes at its Url.
 * GooglePlusManager.Reset rereads the friends list from the GAME_GOOGLEPLUS_FRIENDS environment
 * variable. Scores are reported through LeaderboardManager, one request at a time. The leaderboard
 * button is then tapped, and Rows reads each page back from the slider. Dispose puts every changed
 * setting back.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The main menu's friends leaderboard (LeaderboardGUI), on an Android phone against the server stand-in.</summary>
	public class LeaderboardScreenTests : GameTest
	{
		private readonly Server.GameServer server = new Server.GameServer();

		public LeaderboardScreenTests()
		{
			server.Start(0);
			PlatformTests.ResetSolnoLio();
			GooglePlusManager.Reset();
		}

		public override void Dispose()
		{
			server.Stop();
			// Clearing the variable and resetting GooglePlusManager again means the next test
			// starts with no friends list.
			Environment.SetEnvironmentVariable("GAME_GOOGLEPLUS_FRIENDS", null);
			GooglePlusManager.Reset();
			Host.Scenes.ServerAddress = null;
			Application.platform = RuntimePlatform.LinuxPlayer;
			base.Dispose();
		}

		private static void Tap(GUI3DButton button)
		{
			// The press and the release come one frame apart at the same point, so the button sees
			// a full tap. The 30 frames after it give the screen time to react.
			Vector3 place = button.RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(30);
		}

		private static string[] Rows()
		{
			// Only active children are returned, so the array holds the page on show. Each row
			// reads "rank name score", for example "1 Flo 60".
			return LeaderboardGUI.Instance.pageSlider.GetComponentsInChildren<GUI3DPooledPageSliderItem<LeaderboardScoreData, LeaderboardPage>>()
				.Select(r => r.Item.rank + " " + r.Item.name + " " + r.Item.score).ToArray();
		}

		[Fact]
		public void TheScreenListsTheFriendsScoresBestFirstPageByPageWithTheResetCountdown()
		{
			Application.platform = RuntimePlatform.Android;
			Host.Scenes.ServerAddress = server.Url;
			string[] names = { "Al", "Bea", "Cy", "Di", "Ed", "Flo" };
			// The signed-in account's friends, as the setting names them at the program's start.
			Environment.SetEnvironmentVariable("GAME_GOOGLEPLUS_FRIENDS", string.Join(",", names.Select((name, i) => "f" + i + ":" + name)));
			GooglePlusManager.Reset();
			Load("Startup");
			Social.localUser.Authenticate(null);
			MonoBehaviorSingletonCreate<SocialFriendsManager>.Instance.RequestFriends();
			int answers = 0;
			// Every callback bumps answers. Waiting for the next count makes each request finish
			// before the next one is sent.
			LeaderboardTypeManager.Instance.Add("score", "Best score", false, 0, -1, (res, str) => answers++);
			PlatformTests.RunUntil(() => answers == 1);
			for (int i = 0; i < names.Length; i++)
			{
				// Friend i scores (i + 1) * 10, so Al gets 10 and Flo gets 60.
				LeaderboardManager.Instance.ReportScore("f" + i, names[i], "score", (i + 1) * 10, 1, (res, str) => answers++);
				// The count is i + 2 because the leaderboard type's answer is already counted. For
				// example, Al's score is answer 2.
				PlatformTests.RunUntil(() => answers == i + 2);
			}
			// 35 falls between Di's 40 and Cy's 30, so the player ranks fourth. The count of 8 is
			// one type answer, six friend scores and this one.
			LeaderboardManager.Instance.ReportScore(GamePlayer.PlayerId, GamePlayer.PlayerName, "score", 35, 1, (res, str) => answers++);
			PlatformTests.RunUntil(() => answers == 8);

			Load("MainMenu");
			DeclineIncentives();
			Tap(GameObject.Find("LeaderboardButton").GetComponent<GUI3DButton>());
			// Seven rows at five per page make two pages.
			PlatformTests.RunUntil(() => LeaderboardGUI.Instance.pageSlider.PagesCount == 2);

			Assert.Equal(new[] { "1 Flo 60", "2 Ed 50", "3 Di 40", "4 " + GamePlayer.PlayerName + " 35", "5 Cy 30" }, Rows());
			PlayerLoop.Frames(10);
			Tap(LeaderboardGUI.Instance.nextButton.GetComponent<GUI3DButton>());
			Assert.Equal(new[] { "6 Bea 20", "7 Al 10" }, Rows());
			// The countdown shows days, then two-digit hours and minutes, as in "3d 04h 15m".
			Assert.Matches(@"^\d+d \d\dh \d\dm$", GameObject.Find("ResetText").GetComponent<GUI3DText>().Text);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
