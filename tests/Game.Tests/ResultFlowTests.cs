using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The end of a run, from the start of the program: a fresh player's first run (the introduction, then the tutorial)
	/// ends when the reaper catches the rider, and the resurrect offer comes; then the results, the missions met, the
	/// incentives and the main menu; what the run earned kept when the program quits; a respawn on the track; and the
	/// sessions counted at a start.
	/// </summary>
	public class ResultFlowTests : GameTest
	{
		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		private static void Frames(int most, System.Func<bool> until)
		{
			for (int i = 0; i < most && !until(); i++)
				PlayerLoop.Frame();
		}

		/// <summary>Play from the main menu, and ride into the reaper.</summary>
		private static PlayerAvatar RideToTheResurrectOffer(bool jump)
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Tap("PlayButton");
			Frames(60, () => Application.loadedLevelName == "InGame");
			PlayerAvatar player = CharHelper.GetAvatar();
			RideIntoTheReaper(player, jump);
			return player;
		}

		/// <summary>
		/// The rider steers into the side wall until its hits bring the reaper, then brakes, so the reaper catches it; when asked,
		/// it jumps each time it lands in the first ten seconds (the introduction's ten jumps meet the jump mission).
		/// </summary>
		private static void RideIntoTheReaper(PlayerAvatar player, bool jump)
		{
			ReaperManager reaper = MonoBehaviorSingleton<ReaperManager>.Instance;
			for (int i = 0; i < 4000 && Flow.CurrentState != "Resurrect"; i++)
			{
				Input.SetKey(KeyCode.RightArrow, !reaper.Active);
				Input.SetKey(KeyCode.DownArrow, reaper.Active);
				if (jump && i < 600 && player.avatarStateMachine.GetCurrentState() == ActionCode.SLIDING)
					Input.PressKey(KeyCode.Space);
				PlayerLoop.Frame();
			}
			Input.SetKey(KeyCode.RightArrow, false);
			Input.SetKey(KeyCode.DownArrow, false);
			Assert.Equal("Resurrect", Flow.CurrentState);
			Assert.Equal(AvatarDeathType.KilledByReaper, player.flags.deathType);
		}

		[Fact]
		public void ARunGoesFromTheResultsThroughTheMissionsMetAndTheIncentivesToTheMainMenu()
		{
			PlayerAvatar player = RideToTheResurrectOffer(true);
			Assert.Equal(StringUtil.FormatNumbers(player.score.Score), ScoreGUI.Instance.ScoreText.Text);

			Frames(300, () => Flow.CurrentState == "Result" && !Flow.ExecutingTransition);
			GUI3DTransition hint = GameObject.Find("HighscoreHint").GetComponent<GUI3DTransition>();
			Assert.NotEqual(GUI3DTransition.States.Show, hint.CurrentState);
			Input.PressKey(KeyCode.Return);
			PlayerLoop.Frames(30);
			Assert.Equal(GUI3DTransition.States.Show, hint.CurrentState);
			Assert.Equal(player.score.Score, PlayerAccount.GameData.GetHighscore());

			Input.PressKey(KeyCode.Return);
			PlayerLoop.Frames(60);
			Assert.Equal("MissionComplete", Flow.CurrentState);
			Tap("ContinueButton");
			PlayerLoop.Frames(60);
			Assert.Equal("Incentives", Flow.CurrentState);
			Assert.Equal("SpecialGift2Popup", GUI3DPopupManager.Instance.CurrentPopup.name);

			// Return says yes to the gift; the store answers unpaid and the incentives go on.
			Input.PressKey(KeyCode.Return);
			Frames(300, () => Application.loadedLevelName == "MainMenu");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheRunsBestScoreIsKeptWhenTheProgramQuitsOnTheResults()
		{
			PlayerAvatar player = RideToTheResurrectOffer(false);
			Frames(300, () => Flow.CurrentState == "Result" && !Flow.ExecutingTransition);
			int score = player.score.Score;
			Assert.True(score > 0);

			Restart();
			Load("Startup");
			PlayerLoop.Frames(40);
			Assert.Equal(score, PlayerAccount.GameData.GetHighscore());
		}

		[Fact]
		public void ARespawnLandsOnTheTrackAndAResurrectAboveFourGoesThroughItsScreen()
		{
			PlayerAvatar player = RideToTheResurrectOffer(false);
			for (int resurrect = 0; resurrect < 2; resurrect++)
			{
				PlayerLoop.Frames(20);
				LihuiInAppAndroid.PayForNextPurchase("2004");
				Tap("ResurrectButton");
				Frames(120, () => player.avatarStateMachine.GetCurrentState() != ActionCode.RESPAWNING);
				Assert.True(player.physics.IsOnFloor());
				Assert.Equal(ActionCode.SLIDING, player.avatarStateMachine.GetCurrentState());
				RideIntoTheReaper(player, false);
			}

			// The third resurrect costs 8: it goes through the paid resurrect's screen.
			PlayerLoop.Frames(20);
			Tap("ResurrectButton");
			Frames(60, () => Flow.CurrentState == "GameResurrect" && !Flow.ExecutingTransition);
			Tap("GameResurrectButton");
			PlayerLoop.Frames(60);
			Assert.Equal("Hud", Flow.CurrentState);
			Assert.True(CharHelper.GetAvatarAlive());
		}

		[Fact]
		public void LoadingTheMainMenuFromTheMissionsScreenThrowsNothing()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Tap("MissionsButton");
			PlayerLoop.Frames(40);
			Assert.Equal("Missions", Flow.CurrentState);

			Load("MainMenu");
			PlayerLoop.Frames(10);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void EachStartCountsOneSession()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Assert.Equal(1, PlayerPrefs.GetInt("SessionsCount", 0));

			Restart();
			Load("Startup");
			PlayerLoop.Frames(40);
			Assert.Equal(2, PlayerPrefs.GetInt("SessionsCount", 0));
		}
	}
}
