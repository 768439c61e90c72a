/*
 * Drives the game through its scenes with the test host's PlayerLoop and checks sound: the menu
 * and run music sequences, how the GUI and effect channels are shared by priority, pausing, and
 * volume settings kept in PlayerPrefs. The helpers read state off the SoundManager singleton.
 * Playing lists the prop names of channels that are not Available, Source finds the AudioSource
 * whose clip is a channel's playing clip, and Seconds turns a time into frames. Every test loads
 * Startup before any other scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SoundTests : GameTest
	{
		private static SoundManager Sound { get { return MonoBehaviorSingleton<SoundManager>.Instance; } }

		/// <summary>
		/// Frames are counted at 60 per second, plus one so the time is passed rather than just
		/// reached; 0.25 s gives (int)15 + 1 = 16 frames.
		/// </summary>
		private static void Seconds(float s) { PlayerLoop.Frames((int)(s * 60f) + 1); }

		private static string[] Playing(SoundGroup group)
		{
			// Names come back in channel order, so array assertions also check which channel holds
			// which sound.
			return group.GetChannels().Where(c => !c.Available).Select(c => c.PlayingSoundProp.name).ToArray();
		}

		private static AudioSource Source(SoundChannel channel)
		{
			// Inactive children are searched too; the first source with the channel's clip is
			// returned, and First throws if none has it.
			return GameObject.Find("SoundManager").GetComponentsInChildren<AudioSource>(true)
				.First(a => a.clip != null && a.clip == channel.PlayingSoundProp.GetAudioClip());
		}

		[Fact]
		public void MenuMusicPlaysItsIntroThenSegmentBAndFadesOut()
		{
			Load("Startup");
			Load("MainMenu");

			Assert.Equal(new[] { "M - Chiptune Menu - A" }, Playing(Sound.GetMusicGroup()));
			// About 16 s in, the intro A has handed over to segment B.
			Seconds(16.2f);
			Assert.Equal(new[] { "M - Chiptune Menu - B" }, Playing(Sound.GetMusicGroup()));
			// After 48.5 s more, B is still the current prop and its playback time is back near
			// zero, so B repeats rather than moving on.
			Seconds(48.5f);
			Assert.Equal(new[] { "M - Chiptune Menu - B" }, Playing(Sound.GetMusicGroup()));
			Assert.InRange(Sound.GetPlayingChannelMusic().Time, 0f, 0.1f);

			// The source is taken before the fade so its volume can be read while it falls.
			AudioSource music = Source(Sound.GetPlayingChannelMusic());
			MonoBehaviorSingleton<MainMenuMusicMgr>.Instance.FadeOut(0.35f);
			// Ten frames into the 0.35 s fade the volume is lowered but not yet silent.
			Seconds(0.15f);
			Assert.InRange(music.volume, 0.01f, 0.34f);
			// By 0.4 s in the music has stopped, and 60 s later it has not started again.
			Seconds(0.25f);
			Assert.False(Sound.IsPlayingMusic());
			Seconds(60f);
			Assert.False(Sound.IsPlayingMusic());
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ARunStartedFromTheMenuPlaysItsMusicAThenC1ThenD()
		{
			Load("Startup");
			// A player who has played before: the run starts on the main track (no introduction).
			ConfigParams.Instance.IncrementPlaysCount();
			Load("MainMenu");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Assert.Equal(new[] { "M - Chiptune Menu - A" }, Playing(Sound.GetMusicGroup()));

			Press(Place("PlayButton"));
			PlayerLoop.Frames(40);
			Assert.Equal("InGame", Application.loadedLevelName);
			Assert.Equal(new[] { "M - Chiptune 3 - A" }, Playing(Sound.GetMusicGroup()));
			// A lasts about 29.5 s; after it C1 and D take turns (10.75 s of C1, then 29.5 s of D,
			// then C1 again).
			Seconds(29.5f);
			Assert.Equal(new[] { "M - Chiptune 3 - C1" }, Playing(Sound.GetMusicGroup()));
			Seconds(10.75f);
			Assert.Equal(new[] { "M - Chiptune 3 - D" }, Playing(Sound.GetMusicGroup()));
			Seconds(29.5f);
			Assert.Equal(new[] { "M - Chiptune 3 - C1" }, Playing(Sound.GetMusicGroup()));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void MenuSoundsPlayOnTheTwoInterfaceChannelsUntilTheirClipEnds()
		{
			Load("Startup");
			Load("MainMenu");
			// The incentive offered first (its popup sound) is declined, and its sounds end.
			DeclineIncentives();
			Seconds(1f);

			Assert.True(Sound.IsSoundListActive("SoundListMenu"));
			Assert.False(Sound.IsSoundListActive("SoundListInGame"));
			// The two GUI sounds take the two interface channels in call order.
			Sound.PlayGui(SndIdMenu.SND_MENU_CLICK);
			Sound.PlayGui(SndIdMenu.SND_MENU_PURCHASE);
			Assert.Equal(new[] { "Click", "Purchase" }, Playing(Sound.GetGUIGroup()));
			Assert.Empty(Playing(Sound.GetFXGroup()));

			// Both channels are busy: a sound of the same priority takes one over.
			Assert.NotNull(Sound.PlayGui(SndIdMenu.SND_MENU_POP_IN));
			Assert.Equal(new[] { "PopUp-in", "Purchase" }, Playing(Sound.GetGUIGroup()));

			// One second on, both GUI clips have ended and freed their channels, while the music
			// plays on.
			Seconds(1f);
			Assert.Empty(Playing(Sound.GetGUIGroup()));
			Assert.Equal(new[] { "M - Chiptune Menu - A" }, Playing(Sound.GetMusicGroup()));
		}

		[Fact]
		public void BusyEffectChannelsGoToHigherOrEqualPriorityButNeverFromLoopsOrHigherOnes()
		{
			Load("Startup");
			// A player who has played before: no introduction (its sounds) on the run.
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			Assert.True(Sound.IsSoundListActive("SoundListInGame"));

			// Sixteen low-priority effects fill the channels; a medium one takes one over.
			for (int i = 0; i < 16; i++) Assert.NotNull(Sound.PlayFx(SndIdInGame.SND_SPIKER_ACTIVATED));
			Assert.NotNull(Sound.PlayFx(SndIdInGame.SND_GORE_CHUNK_BOUNCE));
			// Exactly one of the sixteen low-priority channels went to the gore sound.
			Assert.Equal(15, Playing(Sound.GetFXGroup()).Count(n => n == "SpikerActivated"));
			Assert.True(Sound.IsPlayingFx(SndIdInGame.SND_GORE_CHUNK_BOUNCE));

			// High-priority effects fill them: lower ones are refused, equal ones take over.
			for (int i = 0; i < 16; i++) Sound.PlayFx(SndIdInGame.SND_JUMP);
			Assert.All(Playing(Sound.GetFXGroup()), n => Assert.Equal("Action_Jump", n));
			// With every channel on a high-priority jump, a lower sound gets no channel and null
			// comes back.
			Assert.Null(Sound.PlayFx(SndIdInGame.SND_GORE_CHUNK_BOUNCE));
			Assert.NotNull(Sound.PlayFx(SndIdInGame.SND_DOUBLE_JUMP));

			// A looping sound is never taken over, whatever its priority.
			Sound.StopAll();
			for (int i = 0; i < 16; i++) Assert.NotNull(Sound.PlayFx(SndIdInGame.SND_SAW_LOOP));
			// All sixteen channels hold loops, so even a high-priority jump is refused.
			Assert.Null(Sound.PlayFx(SndIdInGame.SND_JUMP));

			// Effects that end free their channels; loops go on.
			Sound.StopFx(SndIdInGame.SND_SAW_LOOP);
			Sound.PlayFx(SndIdInGame.SND_JUMP);
			Sound.PlayFx(SndIdInGame.SND_SAW_LOOP);
			// Five seconds later the jump has ended and freed its channel, but the loop is still
			// playing.
			Seconds(5f);
			Assert.DoesNotContain("Action_Jump", Playing(Sound.GetFXGroup()));
			Assert.Contains("SawLoop", Playing(Sound.GetFXGroup()));
		}

		[Fact]
		public void PausedEffectsRefuseNewSoundsAndResumeWhereTheyStopped()
		{
			Load("Startup");
			Load("InGame");

			SoundChannel jump = Sound.PlayFx(SndIdInGame.SND_JUMP);
			Seconds(0.5f);
			Sound.PauseAllFx();
			// While effects are paused, new effects are refused.
			Assert.Null(Sound.PlayFx(SndIdInGame.SND_BRAKE));
			Seconds(3f);
			Sound.ResumeAllFx();
			Assert.True(jump.IsPlaying);
			// The 0.5 s wait is 31 frames, about 0.517 s, and the 3 s pause did not move the clip
			// on.
			Assert.InRange(jump.Time, 0.5f, 0.55f);
			Seconds(0.5f);
			// Half a second after resuming the jump is over, and with its channel free the brake
			// is accepted.
			Assert.False(Sound.IsPlayingFx(SndIdInGame.SND_JUMP));
			Assert.NotNull(Sound.PlayFx(SndIdInGame.SND_BRAKE));
		}

		[Fact]
		public void VolumeSettingsApplyToTheChannelsAndAreThereAfterARestart()
		{
			Load("Startup");
			Load("MainMenu");

			Sound.MasterVolume = 0.5f;
			Sound.MusicVolume = 0.4f;
			Sound.FxVolume = 0.8f;
			// The menu music plays at 35 %, the click at 100 %.
			Assert.Equal(0.5f * 0.4f * 0.35f, Source(Sound.GetPlayingChannelMusic()).volume, 4);
			// A GUI sound plays at master × effects: 0.5 × 0.8 = 0.4.
			Assert.Equal(0.5f * 0.8f, Source(Sound.PlayGui(SndIdMenu.SND_MENU_CLICK)).volume, 4);

			// The host saves PlayerPrefs when the game quits; the next start reads them back.
			PlayerPrefs.Save();
			PlayerLoop.Reset();
			PlayerPrefs.Reload();
			Load("Startup");
			Load("MainMenu");

			Assert.Equal(0.5f, Sound.MasterVolume);
			Assert.Equal(0.4f, Sound.MusicVolume);
			Assert.Equal(0.8f, Sound.FxVolume);
			Assert.Equal(0.5f * 0.4f * 0.35f, Source(Sound.GetPlayingChannelMusic()).volume, 4);
			// After the restart the GUI group again holds 0.5 × 0.8 = 0.4.
			Assert.Equal(0.5f * 0.8f, Sound.GetGUIGroup().Volume, 4);
		}

		/// <summary>A press of the pointer at a place on the screen, released on the next frame.</summary>
		private static void Press(Vector3 place)
		{
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frame();
		}

		private static Vector3 Place(string name)
		{
			// The screen point that Press aims at is the object's RealPosition.
			return GameObject.Find(name).GetComponent<GUI3DInteractiveObject>().RealPosition();
		}

		[Fact]
		public void TheEffectsSliderSetsTheEffectsVolumeWhichTheNextStartShows()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Press(Place("SettingsButton"));
			PlayerLoop.Frames(40);
			GUI3DSlider slider = GameObject.Find("FxVolumeSlider").GetComponent<GUI3DSlider>();
			// The effects slider starts full, at 100.
			Assert.Equal(100, slider.Progress);

			// A quarter of the way along the 300-pixel slider.
			Press(Place("FxVolumeSlider") + new Vector3(-75f, 0f, 0f));
			Assert.Equal(0.25f, Sound.FxVolume, 2);
			// One effects setting sets both the GUI and the FX group; the music group stays at 1.
			Assert.Equal(0.25f, Sound.GetGUIGroup().Volume, 2);
			Assert.Equal(0.25f, Sound.GetFXGroup().Volume, 2);
			Assert.Equal(1f, Sound.GetMusicGroup().Volume);

			PlayerPrefs.Save();
			PlayerLoop.Reset();
			PlayerPrefs.Reload();
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Press(Place("SettingsButton"));
			PlayerLoop.Frames(40);
			// After the restart the slider reads back the saved 0.25 as 25.
			Assert.Equal(25, GameObject.Find("FxVolumeSlider").GetComponent<GUI3DSlider>().Progress);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void APopupPlaysThePopInSoundOfTheMenuList()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Press(Place("SettingsButton"));
			PlayerLoop.Frames(40);
			// The wait lets the settings screen's own popup sound end, so the next check sees only
			// the About popup's sound.
			Seconds(1f);
			Assert.Empty(Playing(Sound.GetGUIGroup()));

			Press(Place("AboutButton"));
			Assert.True(GameObject.Find("AboutPopup").activeInHierarchy);
			// The pop-in sound is already playing once the press's two frames have run.
			Assert.Equal(new[] { "PopUp-in" }, Playing(Sound.GetGUIGroup()));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
