/*
 * Writes settings into PlayerPrefs, saves and reloads them, then loads Startup and checks that
 * ConfigParams holds them and the frame rate is 60.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartupTests : GameTest
	{
		[Fact]
		public void StartupSceneLoadsTheSavedSettings()
		{
			PlayerPrefs.SetFloat("MusicVolume", 0.25f);
			PlayerPrefs.SetInt("UseGore", 0);
			PlayerPrefs.SetInt("SessionsCount", 4);
			PlayerPrefs.Save();
			PlayerPrefs.Reload();

			Load("Startup");

			Assert.Equal(0.25f, ConfigParams.Instance.musicVolume);
			Assert.False(ConfigParams.Instance.UseGore());
			// The four saved sessions read back as five, so loading Startup counts as one more
			// session.
			Assert.Equal(5, ConfigParams.Instance.sessionsCount);
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
