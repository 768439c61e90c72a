/*
 * Ends a mob run and checks the result screen. The constructor clears the saved game data, reloads
 * the settings and counts a play before each test. The test selects a mob, loads InGame, sets the
 * collected coins and calls GameLogic.EndGame. It then reads the transition state, the soft cash
 * and which of the lost and won texts is visible.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The end of a mob run in the InGame scene: GameLogic.EndGame goes to the "MobResult" screen (MobResultScreen).
	/// </summary>
	public class MobResultTests : GameTest
	{
		public MobResultTests()
		{
			PlayerAccount.GameData = null;
			ConfigParams.Instance.LoadSettings();
			ConfigParams.Instance.IncrementPlaysCount();
		}

		[Fact]
		public void ALostMobCreditsTheRunShowsLostCountsUpThenGoesToTryAgain()
		{
			BeldeToData mob = new BeldeToData();
			mob.QualifObjective = 1;
			LevelStartPreferences.SelectMob(mob);
			Load("InGame");
			int cash = PlayerAccount.GameData.PlayerSoftCash;
			CharHelper.GetAvatarFlags().collectedCoins = 40;

			MonoBehaviorSingleton<GameLogic>.Instance.EndGame();
			PlayerLoop.Frames(60);
			GUI3DTransitionManager flow = MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager;
			Assert.Equal("MobResult", flow.CurrentState);
			// The 40 coins set before EndGame are credited on the way to the result, so the cash
			// is the baseline read after loading plus 40.
			Assert.Equal(cash + 40, PlayerAccount.GameData.PlayerSoftCash);
			Assert.True(GameObject.Find("MobLost").GetComponent<GUI3DText>().IsVisible());
			Assert.False(GameObject.Find("MobWon").GetComponent<GUI3DText>().IsVisible());

			// One press is not enough to leave the result: the state is still MobResult after a
			// frame, and only a second press moves on to TryAgain.
			Input.PressButton("Fire1");
			PlayerLoop.Frame();
			Assert.Equal("MobResult", flow.CurrentState);
			Input.PressButton("Fire1");
			PlayerLoop.Frames(60);
			Assert.Equal("TryAgain", flow.CurrentState);
		}
	}
}
