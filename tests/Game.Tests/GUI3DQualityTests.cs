/*
 * Drives the settings screen the way a player would. Each start loads Startup, runs 40 frames,
 * declines the incentives, opens settings and runs 40 more frames. The tests then check that a
 * quality box writes its level to the "Quality" PlayerPrefs key, unticks the other boxes, and is
 * still shown ticked after Restart.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The settings screen's quality option (SelectQualitySettings, which the host's MainMenu adds once it builds), and the
	/// saved level checked after a restart.
	/// </summary>
	public class GUI3DQualityTests : GameTest
	{
		[Fact]
		public void TheQualityOptionSetsTheQuality()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Tap("SettingsButton");
			PlayerLoop.Frames(40);

			// Ticking HIGH unticks STANDARD, and LOW then unticks HIGH, so the boxes act as a
			// single choice.
			Tap("QualityHIGH");
			Assert.Equal((int)Quality.HIGH, PlayerPrefs.GetInt("Quality", 0));
			Assert.True(GameObject.Find("QualityHIGH").GetComponent<GUI3DCheckbox>().Checked);
			Assert.False(GameObject.Find("QualitySTANDARD").GetComponent<GUI3DCheckbox>().Checked);

			Tap("QualityLOW");
			Assert.Equal((int)Quality.LOW, PlayerPrefs.GetInt("Quality", 0));
			Assert.False(GameObject.Find("QualityHIGH").GetComponent<GUI3DCheckbox>().Checked);
			// The switches must also leave no error logged in the player loop.
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void AfterARestartTheSettingsShowTheSavedQuality()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Tap("SettingsButton");
			PlayerLoop.Frames(40);
			Tap("QualityHIGH");

			// Restart writes PlayerPrefs and reloads them, so HIGH can only show ticked again if
			// the saved level is read back.
			Restart();
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Tap("SettingsButton");
			PlayerLoop.Frames(40);
			Assert.True(GameObject.Find("QualityHIGH").GetComponent<GUI3DCheckbox>().Checked);
			Assert.False(GameObject.Find("QualitySTANDARD").GetComponent<GUI3DCheckbox>().Checked);
		}
	}
}
