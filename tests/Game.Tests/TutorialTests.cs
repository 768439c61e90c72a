using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The tutorial and the introduction as a run starts them: GameLogic's reset lays the track (the introduction's segment
	/// once, then the tutorial's steps when asked for, else the main track) and sets up the introduction.
	/// </summary>
	public class TutorialTests : GameTest
	{
		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		private static TrackManager Track
		{
			get { return MonoBehaviorSingleton<TrackManager>.Instance; }
		}

		/// <summary>A tap on a GUI object: the mouse pressed on its place on the screen, released on the next frame.</summary>
		/// <summary>The main menu's Play, from the start of the program.</summary>
		private static void Play()
		{
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
			Tap("PlayButton");
			PlayerLoop.Frames(40);
			Assert.Equal("InGame", Application.loadedLevelName);
		}

		/// <summary>A run with the tutorial, for a player who has played before (so no introduction), as the versus screen's first play asks for it.</summary>
		private static void StartTutorial()
		{
			ConfigParams.Instance.IncrementPlaysCount();
			LevelStartPreferences.SetStartTutorialFlag();
			Load("InGame");
			PlayerLoop.Frames(30);
			Assert.True(Track.TutorialActive);
		}

		/// <summary>The player is put just before the door of the step and rides through it.</summary>
		private static void PassDoor(int step)
		{
			TrackChunkBehavior chunk = Enumerable.Range(0, 100).Select(id => Track.CurrentPath.GetChunkBehavior(id))
				.Last(c => c != null && c.chunk.segment != null && c.chunk.segment.id == "TutorialStep" + step);
			TutorialDoor door = (TutorialDoor)chunk.items.Single(item => item.itemId == "tutorialdoor");
			PlayerAvatar player = CharHelper.GetAvatar();
			player.transform.position = door.transform.position - player.physics.Forward * 3f;
			for (int i = 0; i < 60 && !door.itemActive; i++)
				PlayerLoop.Frame();
		}

		[Fact]
		public void TheFirstRunPlaysTheIntroductionOnTheTrackThenTheTutorial()
		{
			Play();

			// The run begins on the introduction's segment, with its set standing on the chunk the player starts on.
			IntroductionManager introduction = MonoBehaviorSingleton<IntroductionManager>.Instance;
			Assert.True(introduction.IsIntroductionActive());
			Assert.Same(Track.IntroductionTrackGenerator, Track.CurrentPath.Generator);
			Assert.Equal("IntroHud", Flow.CurrentState);
			TrackChunkBehavior start = Track.CurrentPath.GetChunkBehavior(1);
			Assert.Equal(SegmentsLoader.GROUP_INTRO, start.chunk.segment.id);
			Assert.True(introduction.container.gameObject.activeInHierarchy);
			Assert.Equal(start.transform.position, introduction.container.transform.position);
			Assert.Equal(1, ConfigParams.Instance.PlaysCount);

			// It plays: Grimmy smashes the outhouse, the player's name pops up; then the tutorial's first step begins.
			PlayerLoop.Frames(240);
			Assert.True(GameObject.Find("Destroyed").activeSelf);
			Assert.Equal(MonoBehaviorSingleton<AccessoryManager>.Instance.GetPlayerName(), MonoBehaviorSingleton<IntroductionFredName>.Instance.playerText.Text);
			Assert.True(introduction.IsIntroductionActive());
			PlayerLoop.Frames(240);
			Assert.False(introduction.IsIntroductionActive());
			Assert.True(Track.TutorialActive);
			Assert.Equal("TutorialHud", Flow.CurrentState);
			Assert.Equal(TutorialTrackGenerator.Instance.stepsInfo[0].description, MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.descriptionText.Text);
			Assert.Equal("0 / 4", MonoBehaviorSingletonGUI3D<TutorialProgressGUI>.Instance.progressText.Text);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ALaterRunHasNeitherIntroductionNorTutorial()
		{
			ConfigParams.Instance.IncrementPlaysCount();
			Play();

			Assert.False(MonoBehaviorSingleton<IntroductionManager>.Instance.IsIntroductionActive());
			Assert.False(MonoBehaviorSingleton<IntroductionManager>.Instance.container.gameObject.activeSelf);
			Assert.Same(Track.MainTrackGenerator, Track.CurrentPath.Generator);
			Assert.Equal("Hud", Flow.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void EachStepShowsItsHintAndProgressAndItsDoorBeginsTheNextUntilTheRunGoesOnNormally()
		{
			StartTutorial();
			TutorialStep[] hints = TutorialTrackGenerator.Instance.stepsInfo;
			TutorialProgressGUI progress = MonoBehaviorSingletonGUI3D<TutorialProgressGUI>.Instance;
			TutorialReaperGUI reaper = MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance;
			TutorialButtonsGUI buttons = MonoBehaviorSingletonGUI3D<TutorialButtonsGUI>.Instance;

			for (int i = 0; i < 4; i++)
			{
				Assert.True(Track.TutorialActive);
				Assert.Equal("TutorialHud", Flow.CurrentState);
				Assert.Equal("TutorialStep" + (i + 1), Track.CurrentPath.GetLastChunk().segment.id);
				Assert.Equal(hints[i].title, progress.titleText.Text);
				Assert.Equal(hints[i].description, progress.stepDescriptionText.Text);
				Assert.Equal(i + " / 4", progress.progressText.Text);
				Assert.Equal(hints[i].description, reaper.descriptionText.Text);
				Assert.Equal(GUI3DTransition.States.Show, reaper.transition.CurrentState);
				Assert.Equal(!string.IsNullOrEmpty(hints[i].leftButtonText), buttons.leftButton.gameObject.activeSelf);
				Assert.Equal(!string.IsNullOrEmpty(hints[i].rightButtonText), buttons.rightButton.gameObject.activeSelf);
				PassDoor(i + 1);
				PlayerLoop.Frames(30);
			}

			// Past the last door every step is done: the hints go and the run goes on with the main track.
			Assert.Equal("4 / 4", progress.progressText.Text);
			Assert.False(buttons.leftButton.gameObject.activeSelf || buttons.rightButton.gameObject.activeSelf);
			Assert.False(Track.TutorialActive);
			Assert.Same(Track.MainTrackGenerator, Track.CurrentPath.Generator);
			Assert.Equal("Hud", Flow.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheReapersExplanationStaysUntilATapOnceTapToContinueShows()
		{
			StartTutorial();
			TutorialReaperGUI reaper = MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance;
			PlayerLoop.Frames(30);

			// A tap in the first 3 s does nothing; the prompt comes after them, and a tap then puts the tablet away.
			Input.PressButton("Fire1");
			PlayerLoop.Frames(60);
			Assert.Equal(GUI3DTransition.States.Show, reaper.transition.CurrentState);
			Assert.NotEqual(GUI3DTransition.States.Show, reaper.tapToContinueTransition.CurrentState);
			PlayerLoop.Frames(120);
			Assert.Equal(GUI3DTransition.States.Show, reaper.tapToContinueTransition.CurrentState);
			Assert.Equal("Tap to continue", reaper.tapToContinueTransition.GetComponentInChildren<GUI3DText>().Text);
			Input.PressKey(KeyCode.Return);
			PlayerLoop.Frames(30);
			Assert.Equal(GUI3DTransition.States.Hide, reaper.transition.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void SkippingTheTutorialGoesOnWithANormalRun()
		{
			StartTutorial();
			Assert.Equal("TutorialHud", Flow.CurrentState);
			int laid = Track.CurrentPath.GetLastChunk().id;

			Tap("SkipTutorialButton");
			PlayerLoop.Frames(60);
			Assert.False(Track.TutorialActive);
			Assert.Same(Track.MainTrackGenerator, Track.CurrentPath.Generator);
			// The chunks laid so far stay, and the main track goes on from them.
			Assert.NotNull(Track.CurrentPath.GetChunkBehavior(laid));
			Assert.True(Track.CurrentPath.GetLastChunk().id > laid);
			Assert.Equal("Hud", Flow.CurrentState);
			Assert.Equal(GUI3DTransition.States.Hide, MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.transition.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
