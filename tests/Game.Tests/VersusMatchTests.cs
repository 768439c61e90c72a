using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Multiplayer matches through VersusMatchDataManager (in the Startup scene's server object) against the server
	/// stand-in: two players on one machine, told apart by GamePlayer.FacebookPlayerId (a new id starts a new cache, as
	/// another device would).
	/// </summary>
	public class VersusMatchTests : GameTest
	{
		private readonly Server.GameServer server = new Server.GameServer();

		public VersusMatchTests()
		{
			server.Start(0);
			Load("Startup");
			GarvaRoInfo.Instance.backendAddressSandbox = server.Url;
		}

		public override void Dispose()
		{
			VersusMatchDataManager.USE_MULTIPLAYER = false;
			GooglePlusManager.Reset();
			server.Stop();
			base.Dispose();
		}

		private static void RunUntil(Func<bool> done, int frames = 300)
		{
			for (int i = 0; i < frames && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done(), "no answer");
		}

		private static GhostRecordedPosition[] Path(int count)
		{
			GhostRecordedPosition[] path = new GhostRecordedPosition[count];
			for (int i = 0; i < count; i++)
			{
				path[i].time = i / 12f;
				path[i].chunkNumber = i / 10;
				path[i].trackDistanceNormalized = (i % 10) / 10f;
				path[i].animationFlags = GhostRecorderAnimationFlags.OnFloor;
			}
			path[count - 1].animationFlags = GhostRecorderAnimationFlags.EndRaceHit;
			return path;
		}

		/// <summary>Alice races versus1 in 61.23 s after 2 tries and challenges Bob.</summary>
		private static string Send()
		{
			GamePlayer.FacebookPlayerId = "alice";
			VersusMatchData match = new VersusMatchData();
			match.VersusId = "versus1";
			match.Seed = 77;
			match.ReceiverId = "bob";
			match.SenderEndTimeMs = 61230;
			match.SenderRetries = 2;
			GhostAvatarDescription rider = new GhostAvatarDescription();
			rider.characterId = 2;
			rider.snowboard = 4000;
			rider.hat = 4203;
			match.SetSenderDescription(rider);
			match.SetSenderPath(Path(120));

			string id = null;
			bool? sent = null;
			VersusMatchDataManager.SendMatchToServer(match, (res, matchId) => { sent = res; id = matchId; });
			RunUntil(() => sent != null);
			Assert.True(sent);
			return id;
		}

		private static VersusMatchListData GetList()
		{
			bool? listed = null;
			VersusMatchListData list = null;
			VersusMatchDataManager.GetMatchesList((res, l) => { listed = res; list = l; });
			RunUntil(() => listed != null);
			Assert.True(listed);
			return list;
		}

		[Fact]
		public void ASentMatchIsListedDescribedRepliedToAndRemovedWhenFinished()
		{
			string id = Send();
			VersusMatchData sentMatch = Assert.Single(VersusMatchListDataCache.GetMatchesList().SentMatches);
			Assert.Equal(id, sentMatch.MatchId);
			Assert.Equal("alice", sentMatch.SenderId);
			Assert.False(sentMatch.HasDescription());

			// Bob's list shows the match without its description; the description comes on request.
			GamePlayer.FacebookPlayerId = "bob";
			VersusMatchData received = Assert.Single(GetList().ReceivedMatches);
			Assert.Equal(id, received.MatchId);
			Assert.Equal(61230, received.SenderEndTimeMs);
			Assert.False(received.HasDescription());
			Assert.True(VersusMatchListDataCache.GetMatchesList().IsThereAnyPendingMatchToReply() == false);

			VersusMatchData[] described = null;
			VersusMatchDataManager.GetReceivedMatchesDescriptions((res, matches) => described = matches);
			RunUntil(() => described != null);
			VersusMatchData match = Assert.Single(described);
			Assert.Same(received, match);
			Assert.Equal(77, match.Seed);
			Assert.Equal(2, match.GetSenderDescription().characterId);
			Assert.Equal(4203, match.GetSenderDescription().hat);
			GhostRecordedPosition[] path = match.GetSenderPath();
			Assert.Equal(120, path.Length);
			Assert.Equal(GhostRecorderAnimationFlags.EndRaceHit, path[119].animationFlags);
			Assert.True(VersusMatchListDataCache.GetMatchesList().IsThereAnyPendingMatchToReply());

			// Bob beats the time on his first try.
			match.ReceiverRetries = 1;
			match.ReceiverEndTimeMs = 59870;
			bool? replied = null;
			VersusMatchDataManager.SendMatchReplyToServer(match, res => replied = res);
			RunUntil(() => replied != null);
			Assert.True(replied);
			Assert.Empty(VersusMatchListDataCache.GetMatchesList().ReceivedMatches);
			Assert.Empty(GetList().ReceivedMatches);

			// Alice sees it finished, lost, and removes it.
			GamePlayer.FacebookPlayerId = "alice";
			VersusMatchListData aliceList = GetList();
			Assert.Empty(aliceList.SentMatches);
			VersusMatchData finished = Assert.Single(aliceList.FinishedMatches);
			Assert.Equal(59870, finished.ReceiverEndTimeMs);
			Assert.Equal(1, finished.ReceiverRetries);
			Assert.False(finished.IsWonBySender());

			bool? removed = null;
			VersusMatchDataManager.RemoveFinishedMatches(new[] { finished }, res => removed = res);
			RunUntil(() => removed != null);
			Assert.True(removed);
			Assert.Empty(VersusMatchListDataCache.GetMatchesList().FinishedMatches);
			VersusMatchListDataCache.SetCacheInvalid();
			Assert.Empty(GetList().FinishedMatches);
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>The finished match's popup in the main menu shows the result and removes the match from the server.</summary>
		[Fact]
		public void TheFinishedMatchPopupShowsTheResultAndRemovesTheMatch()
		{
			Send();
			GamePlayer.FacebookPlayerId = "bob";
			VersusMatchData match = Assert.Single(GetList().ReceivedMatches);
			match.ReceiverRetries = 3;
			match.ReceiverEndTimeMs = 75430;
			bool? replied = null;
			VersusMatchDataManager.SendMatchReplyToServer(match, res => replied = res);
			RunUntil(() => replied != null);

			GamePlayer.FacebookPlayerId = "alice";
			VersusMatchData finished = Assert.Single(GetList().FinishedMatches);
			Load("MainMenu");
			DeclineIncentives();
			GUI3DPopupManager.Instance.ShowPopup("VersusFinishedMatch", finished);
			PlayerLoop.Frames(30);
			VersusFinishedMatchGUI popup = UnityEngine.Object.FindObjectOfType<VersusFinishedMatchGUI>();
			Assert.True(popup.youWon.IsVisible());
			Assert.False(popup.youLost.IsVisible());
			Assert.Equal("1:15.43", popup.friendTime.Text);
			Assert.Equal("3 Attempts", popup.friendTries.Text);
			RunUntil(() => VersusMatchListDataCache.GetMatchesList().FinishedMatches.Count == 0);
			VersusMatchListDataCache.SetCacheInvalid();
			Assert.Empty(GetList().FinishedMatches);
			Assert.Empty(PlayerLoop.Errors);
		}

		private static new void Tap(string name)
		{
			Vector3 place = GameObject.Find(name).GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(120);
		}

		/// <summary>
		/// With multiplayer on, the versus screen counts the match waiting for the player, and the friends' screen shows the
		/// free matches left today.
		/// </summary>
		[Fact]
		public void WithMultiplayerOnTheVersusScreensShowTheMatchesWaitingAndTheFreeMatchesLeft()
		{
			Send();
			GamePlayer.FacebookPlayerId = "bob";
			GetList();
			VersusMatchData[] described = null;
			VersusMatchDataManager.GetReceivedMatchesDescriptions((res, matches) => described = matches);
			RunUntil(() => described != null);
			Load("MainMenu");
			DeclineIncentives();
			VersusMatchDataManager.USE_MULTIPLAYER = true;

			Tap("VersusButton");
			VersusMultiplayerNotificationsIcon waiting = UnityEngine.Object.FindObjectOfType<VersusMultiplayerNotificationsIcon>();
			Assert.True(waiting.icon.IsVisible());
			Assert.Equal("1", waiting.counter.Text);
			Tap("MultiplayerButton");
			VersusMultiplayerFreeMatchesAvailableIcon free = UnityEngine.Object.FindObjectOfType<VersusMultiplayerFreeMatchesAvailableIcon>();
			Assert.True(free.frame.IsVisible());
			Assert.Equal(PlayerAccount.GameData.MaxMultiplayerMatchesPerDay.ToString(), free.counter.Text);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void OneRequestAtATimeAndAReplyOnlyFromTheReceiver()
		{
			string id = Send();
			GamePlayer.FacebookPlayerId = "bob";
			GetList();

			// A second request while one is on its way is refused at once.
			bool? first = null, second = null;
			VersusMatchDataManager.GetMatchesList((res, l) => first = res);
			VersusMatchDataManager.GetReceivedMatchesDescriptions((res, m) => second = res);
			Assert.False(second);
			RunUntil(() => first != null);
			Assert.True(first);

			// Carol can't answer Bob's match: the server refuses, and the match is still Bob's to answer.
			VersusMatchData match = VersusMatchListDataCache.GetMatchesList().ReceivedMatches[0];
			GamePlayer.FacebookPlayerId = "carol";
			Assert.Empty(GetList().ReceivedMatches);
			match.ReceiverRetries = 1;
			match.ReceiverEndTimeMs = 1000;
			bool? replied = null;
			VersusMatchDataManager.SendMatchReplyToServer(match, res => replied = res);
			RunUntil(() => replied != null);
			Assert.False(replied);
			GamePlayer.FacebookPlayerId = "bob";
			Assert.Equal(id, Assert.Single(GetList().ReceivedMatches).MatchId);
		}

		[Fact]
		public void WithMultiplayerOnTheListKeepsItselfUpToDateAndAFailedReplyIsSentAgain()
		{
			VersusMatchDataManager.USE_MULTIPLAYER = true;
			Social.localUser.Authenticate(ok => { });
			Send();
			// Bob on his own device: nothing cached yet.
			GamePlayer.FacebookPlayerId = "bob";
			VersusMatchListDataCache.ResetCache();

			// The main menu's updater fetches the list, then the descriptions, by itself (the player is signed in),
			// a few seconds after it starts.
			GameObject menu = new GameObject("Versus");
			menu.AddComponent<VersusMatchListUpdater>();
			RunUntil(() => VersusMatchListDataCache.GetMatchesList().IsThereAnyPendingMatchToReply(), 900);

			// Bob answers while the server is down; the retrier sends the reply once it is back.
			VersusMatchData match = VersusMatchListDataCache.GetMatchesList().ReceivedMatches[0];
			match.ReceiverRetries = 2;
			bool? replied = null;
			string url = GarvaRoInfo.Instance.backendAddressSandbox;
			GarvaRoInfo.Instance.backendAddressSandbox = "http://127.0.0.1:1/none";
			VersusMatchDataManager.SendMatchReplyToServer(match, res => replied = res);
			RunUntil(() => replied != null);
			Assert.False(replied);
			Assert.Single(VersusMatchListDataCache.GetMatchesList().GetReceivedAndFinishedMatches());

			GarvaRoInfo.Instance.backendAddressSandbox = url;
			menu.AddComponent<VersusMatchReplyRetrier>();
			RunUntil(() => VersusMatchListDataCache.GetMatchesList().ReceivedMatches.Count == 0);
			GamePlayer.FacebookPlayerId = "alice";
			Assert.Equal(2, Assert.Single(GetList().FinishedMatches).ReceiverRetries);
		}
	}
}
