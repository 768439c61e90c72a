using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The versus screens as the program joins them: the stage screen of the main menu, the race's HUD and result.</summary>
	public class VersusScreensTests : GameTest
	{
		private static new void Tap(string name)
		{
			GameObject go = GameObject.Find(name);
			Assert.NotNull(go);
			Vector3 place = go.GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frames(30);
		}

		/// <summary>
		/// The rider steers to the left of the track (about 6 m), where it passes stage 1's traps: every jaw and every gun's line
		/// of fire lies to the right of it.
		/// </summary>
		private static void KeepLeftOfTheTraps()
		{
			Input.SetKey(KeyCode.LeftArrow, true);
			PlayerLoop.Frames(40);
			Input.SetKey(KeyCode.LeftArrow, false);
		}

		[Fact]
		public void AStageChosenOnTheVersusScreenIsRacedAgainstItsGhostWithTheLightsAndPositionsShownThroughAPause()
		{
			Load("Startup");
			Load("MainMenu");
			DeclineIncentives();
			Tap("VersusButton");
			PlayerLoop.Frames(120);
			Assert.Equal("Stage 1", GameObject.Find("StageText").GetComponent<GUI3DText>().Text);
			Tap("RaceButton");
			for (int i = 0; i < 300 && !MonoBehaviorSingleton<GhostManager>.IsAvailable(); i++)
				PlayerLoop.Frame();
			Assert.Equal(GameMode.VersusSinglePlayer, GameModeManager.GetMode());
			Assert.Equal("versus1", VersusManager.Instance.CurrentVersus.id);
			Assert.Single(GhostManager.Instance.GetGhosts());

			VersusSemaphoreGUI lights = Object.FindObjectOfType<VersusSemaphoreGUI>();
			VersusPositionsGUI bar = Object.FindObjectOfType<VersusPositionsGUI>();
			PlayerLoop.Frames(60);
			Assert.True(GameLogic.RaceTimePaused);
			PlayerLoop.Frames(400);
			KeepLeftOfTheTraps();
			// The lights went green and the race runs; once at full speed, on the bar the player is ahead of the slower ghost
			// (to its right).
			Assert.False(GameLogic.RaceTimePaused);
			Assert.True(lights.greenLights[0].activeSelf);
			Assert.True(bar.ghost1.IsVisible());
			PlayerLoop.Frames(600);
			Assert.True(bar.player.transform.position.x > bar.ghost1.transform.position.x);

			// Losing focus pauses the race on its pause menu; its resume counts down on the HUD, then the race goes on.
			float time = GameLogic.RaceTime;
			PlayerLoop.Broadcast("OnApplicationFocus", false);
			PlayerLoop.Frames(60);
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusInGameMenu"));
			Tap("VersusResumeButton");
			PlayerLoop.Frames(200);
			Assert.False(PauseManager.Pause);
			Assert.InRange(GameLogic.RaceTime, time + 0.1f, time + 1f);

			// On to the finish, the player's marker never goes back, and ends at the bar's right end.
			float x = bar.player.transform.position.x;
			for (int i = 0; i < 60 * 120 && !MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusResult") && !MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusTryAgain"); i++)
			{
				PlayerLoop.Frame();
				Assert.True(bar.player.transform.position.x >= x);
				x = bar.player.transform.position.x;
			}
			Assert.Equal(bar.transform.position.x + bar.halfWidth, x, 0.01f);
			// Won: the result screen, and the next stage opens.
			Assert.True(VersusManager.Instance.CurrentVersusWon);
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusResult"));
			Assert.Equal(1, PlayerAccount.GameData.VersusSinglePlayerStage);
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>A stage lost alive (clear of the traps, braking all the way) ends on the result screen with the gift offer; a no goes on to it.</summary>
		[Fact]
		public void AStageLostAliveOffersTheGiftOnItsResult()
		{
			Load("Startup");
			Load("MainMenu");
			DeclineIncentives();
			Tap("VersusButton");
			PlayerLoop.Frames(120);
			Tap("RaceButton");
			// The lights go green (4 s).
			PlayerLoop.Frames(300);
			KeepLeftOfTheTraps();
			Input.SetKey(KeyCode.DownArrow, true);
			for (int i = 0; i < 60 * 150 && GUI3DPopupManager.Instance?.CurrentPopup == null; i++)
				PlayerLoop.Frame();
			Input.SetKey(KeyCode.DownArrow, false);
			Assert.False(VersusManager.Instance.CurrentVersusWon);
			Assert.True(CharHelper.GetAvatarAlive());
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusResult"));
			Assert.Equal("SpecialGift5Popup", GUI3DPopupManager.Instance.CurrentPopup.name);
			DeclineIncentives();
			Assert.Null(GUI3DPopupManager.Instance.CurrentPopup);
			Tap("MainMenuButton");
			PlayerLoop.Frames(60);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>
		/// Riding straight on, stage 1's rider meets a jaw (a stage's only obstacles are its traps) and dies: try again is offered
		/// (with the gift), and its retry races the stage again from the lights.
		/// </summary>
		[Fact]
		public void ARiderKilledByATrapInAStageIsOfferedTryAgainAndItsRetryRacesAgain()
		{
			Load("Startup");
			Load("MainMenu");
			DeclineIncentives();
			Tap("VersusButton");
			PlayerLoop.Frames(120);
			Tap("RaceButton");
			for (int i = 0; i < 60 * 150 && GUI3DPopupManager.Instance?.CurrentPopup == null; i++)
				PlayerLoop.Frame();
			Assert.False(CharHelper.GetAvatarAlive());
			Assert.Equal(AvatarDeathType.Obstacle, CharHelper.GetAvatarFlags().deathType);
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusTryAgain"));
			Assert.Equal("SpecialGift5Popup", GUI3DPopupManager.Instance.CurrentPopup.name);
			DeclineIncentives();

			Tap("RetryButton");
			PlayerLoop.Frames(60);
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("Hud"));
			Assert.True(CharHelper.GetAvatarAlive());
			Assert.True(GameLogic.RaceTimePaused);
			float z = CharHelper.GetAvatar().trans.position.z;
			PlayerLoop.Frames(400);
			Assert.False(GameLogic.RaceTimePaused);
			Assert.True(CharHelper.GetAvatar().trans.position.z > z + 50f);
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>The friends' match screen, from the stage screen: its controls are not open yet, each says "coming soon".</summary>
		[Fact]
		public void TheMultiplayerScreenSaysComingSoon()
		{
			Load("Startup");
			Load("MainMenu");
			DeclineIncentives();
			Tap("VersusButton");
			PlayerLoop.Frames(120);
			Tap("MultiplayerButton");
			PlayerLoop.Frames(120);
			Assert.True(MonoBehaviorSingleton<GUI3DManager>.Instance.IsActive("VersusMultiplayer"));
			Assert.Null(GameObject.Find("MatchRaceButton"));
			Tap("HardButton");
			Assert.Equal("Error", GUI3DPopupManager.Instance.CurrentPopup.name);
			Assert.Equal("Coming soon!", GUI3DPopupManager.Instance.CurrentPopup.TextField.Text);
			Assert.Empty(PlayerLoop.Errors);
		}

		private static void Press(string caption, string logged)
		{
			int from = Debug.Lines.Count;
			GUIRecorder.QueuePress(caption);
			for (int i = 0; i < 300 && !Debug.Lines.Skip(from).Any(l => l.Contains("---")); i++)
				PlayerLoop.Frame();
			Assert.Contains(Debug.Lines.Skip(from), l => l.Contains(logged));
		}

		/// <summary>The match test scene's form (VersusTestMatchForm, after Startup) against the server stand-in.</summary>
		[Fact]
		public void TheTestMatchFormSendsListsRepliesToAndRemovesAMatch()
		{
			Server.GameServer server = new Server.GameServer();
			server.Start(0);
			try
			{
				Load("Startup");
				GarvaRoInfo.Instance.backendAddressSandbox = server.Url;
				Load("VersusTestMatch");
				VersusTestMatchForm form = Object.FindObjectOfType<VersusTestMatchForm>();
				GamePlayer.FacebookPlayerId = "test1";
				Press("Send Match", "--- SEND MATCH OK! ---");
				// The form shows the new match's id in its versus id field; it is typed into the match id field (1).
				string id = form.versusId;
				Assert.NotEqual("versus33", id);

				// The receiver (the form's default, test2) lists it and answers.
				GamePlayer.FacebookPlayerId = "test2";
				Press("Get Match List", "--- GET MATCH LIST OK! ---");
				Press("Get Received Matches Descriptions", "--- GET RECEIVED MATCHES DESCRIPTIONS OK! ---");
				GUIRecorder.QueueText(1, id);
				PlayerLoop.Frame();
				Press("Reply Match", "--- SEND MATCH REPLY OK! ---");

				GamePlayer.FacebookPlayerId = "test1";
				Press("Get Match List", "--- GET MATCH LIST OK! ---");
				Assert.Equal(333, Assert.Single(VersusMatchListDataCache.GetMatchesList().FinishedMatches).ReceiverEndTimeMs);
				Press("Remove Finished Match", "--- REMOVE FINISHED MATCHES OK! ---");
				Assert.Empty(VersusMatchListDataCache.GetMatchesList().FinishedMatches);
				Assert.Empty(PlayerLoop.Errors);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
