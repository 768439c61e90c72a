using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests : GameTest
	{
		/// <summary>The tutorial's track as a run starts on it (TrackManager resets its generator and inits it), with its first step laid.</summary>
		private static TrackPath StartTutorial()
		{
			Load("InGame");
			TutorialTrackGenerator tutorial = TutorialTrackGenerator.Instance;
			tutorial.Reset(0);
			tutorial.Init();
			return new TrackPath(tutorial, Vector3.zero, Quaternion.identity);
		}

		/// <summary>The player (layer 12) runs into the door of the step just laid, as the engine reports it.</summary>
		private static void PassDoor(TrackChunkBehavior step)
		{
			TutorialDoor door = (TutorialDoor)step.items.Single(item => item.itemId == "tutorialdoor");
			GameObject player = new GameObject("Player") { layer = ItemActivable.PLAYER_LAYER };
			PlayerLoop.Send(door.gameObject, "OnTriggerEnter", player.AddComponent<Collider>());
		}

		[Fact]
		public void EachStepShowsItsHintAndProgressAndItsDoorBeginsTheNext()
		{
			TrackPath path = StartTutorial();
			TutorialStep[] hints = TutorialTrackGenerator.Instance.stepsInfo;
			TutorialProgressGUI progress = MonoBehaviorSingletonGUI3D<TutorialProgressGUI>.Instance;
			TutorialReaperGUI reaper = MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance;
			TutorialButtonsGUI buttons = MonoBehaviorSingletonGUI3D<TutorialButtonsGUI>.Instance;

			for (int i = 0; i < 4; i++)
			{
				TrackChunkBehavior step = path.AddChunk();
				path.CreateItemsInQueue(999);
				PlayerLoop.Frames(30);
				Assert.Equal("TutorialHud", MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState);
				Assert.Equal("TutorialStep" + (i + 1), step.chunk.segment.id);
				Assert.Equal(hints[i].title, progress.titleText.Text);
				Assert.Equal(hints[i].description, progress.stepDescriptionText.Text);
				Assert.Equal(i + " / 4", progress.progressText.Text);
				Assert.Equal(hints[i].description, reaper.descriptionText.Text);
				Assert.Equal(GUI3DTransition.States.Show, reaper.transition.CurrentState);
				Assert.Equal(!string.IsNullOrEmpty(hints[i].leftButtonText), buttons.leftButton.gameObject.activeSelf);
				Assert.Equal(!string.IsNullOrEmpty(hints[i].rightButtonText), buttons.rightButton.gameObject.activeSelf);
				Assert.Equal(GUI3DTransition.States.Idle, progress.missionCompleteIconTransition.CurrentState);
				PassDoor(step);
			}

			// Past the last door every step is done: the panel says so and the hints go.
			PlayerLoop.Frames(30);
			Assert.Equal("4 / 4", progress.progressText.Text);
			Assert.Equal(GUI3DTransition.States.Show, progress.missionCompleteIconTransition.CurrentState);
			Assert.Equal(GUI3DTransition.States.Hide, reaper.transition.CurrentState);
			Assert.False(buttons.leftButton.gameObject.activeSelf || buttons.rightButton.gameObject.activeSelf);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheReapersExplanationStaysUntilATapOnceTapToContinueShows()
		{
			StartTutorial();
			TutorialReaperGUI reaper = MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance;
			PlayerLoop.Frames(60);

			// A tap in the first 3 s does nothing; the prompt comes after them, and a tap then puts the tablet away.
			Input.PressButton("Fire1");
			PlayerLoop.Frames(60);
			Assert.Equal(GUI3DTransition.States.Show, reaper.transition.CurrentState);
			Assert.NotEqual(GUI3DTransition.States.Show, reaper.tapToContinueTransition.CurrentState);
			PlayerLoop.Frames(120);
			Assert.Equal(GUI3DTransition.States.Show, reaper.tapToContinueTransition.CurrentState);
			Input.PressKey(KeyCode.Return);
			PlayerLoop.Frames(30);
			Assert.Equal(GUI3DTransition.States.Hide, reaper.transition.CurrentState);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
