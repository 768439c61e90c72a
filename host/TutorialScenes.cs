using UnityEngine;

namespace Host
{
	/// <summary>
	/// The tutorial's and the introduction's part of the InGame scene's GUI (the run's GUI root; "GoHud" goes back to the
	/// HUD): the "TutorialHud" state, the HUD with the tutorial's screen (the hint buttons, the step's progress panel, the
	/// reaper's tablet and the skip button), and the "IntroHud" state with the names the introduction pops up; and the
	/// tutorial steps' hints on the tutorial's track generator, one per step segment. A panel the code brings in and out
	/// has a transition that does not start on enable; hidden, it sits below the screen.
	/// </summary>
	public static class TutorialScenes
	{
		private static readonly TutorialStep[] Steps =
		{
			new TutorialStep { title = "Steer", description = "Tilt to steer down the slope", image = TutorialStepImage.Steer },
			new TutorialStep { title = "Jump", description = "Tap the right side to jump", image = TutorialStepImage.PressRight, rightButtonText = "Jump" },
			new TutorialStep { title = "Brake", description = "Tap the left side to brake", image = TutorialStepImage.PressLeft, leftButtonText = "Brake" },
			new TutorialStep { title = "Sprint", description = "Hold the right side to sprint while the adrenaline bar fills", image = TutorialStepImage.PressRightAndHold, rightButtonText = "Sprint" },
		};

		public static void AddInGame(GameObject root)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("TutorialHud", "Hud", "TutorialHud"));
			flow.States.Add(MenuScenes.State("IntroHud", "IntroHud"));
			flow.Transitions.Add(MenuScenes.Move("", "GoTutorialHud", "TutorialHud"));
			flow.Transitions.Add(MenuScenes.Move("", "GoIntroHud", "IntroHud"));

			GameObject hud = MenuScenes.Screen(root, "TutorialHud");
			TutorialButtons(hud);
			TutorialProgress(hud);
			TutorialReaper(hud);
			GUI3DButton skip = MenuScenes.Button(hud, "SkipTutorialButton", "Skip", 840, 500, "");
			skip.gameObject.AddComponent<SkipTutorialButton>();

			GameObject intro = MenuScenes.Screen(root, "IntroHud");
			GameObject grimmyName = MenuScenes.Child(intro, "GrimmyName", 480, 400);
			Pop(grimmyName);
			grimmyName.AddComponent<IntroductionGrimmyName>();
			MenuScenes.Text(grimmyName, "Name", "Grimmy", 480, 400);

			GameObject fredName = MenuScenes.Child(intro, "FredName", 480, 300);
			Pop(fredName);
			IntroductionFredName fred = fredName.AddComponent<IntroductionFredName>();
			fred.playerText = MenuScenes.Text(fredName, "Name", "", 480, 300);
			fred.subText = MenuScenes.Text(fredName, "Subtext", "", 480, 270);

			Object.FindObjectOfType<TutorialTrackGenerator>().stepsInfo = Steps;
		}

		/// <summary>
		/// The introduction's set in the world, hidden until the introduction plays (IntroductionManager shows it on the
		/// introduction's segment and plays its animations): the camera's clip pops the names up and plays the penguin's and
		/// the abyss's sounds; Grimmy's clip gets the reaper ready and smashes the outhouse.
		/// </summary>
		public static void AddIntroduction()
		{
			GameObject set = new GameObject("Introduction");
			set.SetActive(false);
			IntroductionContainer container = set.AddComponent<IntroductionContainer>();
			GameObject camera = Child(set, "IntroductionCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<IntroductionCamera>();
			camera.AddComponent<Animation>().clip = Clip(7f, Event(1f, "ShowGrimmyName", 0), Event(3.5f, "ShowPlayerName", 0),
				Event(4.5f, "PlayPenguin", 1), Event(5.5f, "PlayPenguin", 2), Event(6.5f, "PlayAbyss", 0));
			GameObject outhouse = Child(set, "Outhouse");
			OuthouseDestruction destruction = outhouse.AddComponent<OuthouseDestruction>();
			destruction.intactModel = Child(outhouse, "Intact");
			destruction.destroyedModel = Child(outhouse, "Destroyed");
			destruction.destroyedModel.SetActive(false);
			GameObject grimmy = Child(set, "Grimmy");
			IntroductionGrimmy introductionGrimmy = grimmy.AddComponent<IntroductionGrimmy>();
			introductionGrimmy.outhouse = destruction;
			introductionGrimmy.reaper = Child(grimmy, "Reaper");
			introductionGrimmy.reaper.AddComponent<Animator>();
			grimmy.AddComponent<Animation>().clip = Clip(3f, Event(2f, "ReadyToStrike", 0), Event(2.5f, "ShowGrimmyDestruction", 0));
			new GameObject("IntroductionManager").AddComponent<IntroductionManager>().container = container;
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		private static AnimationClip Clip(float length, params AnimationEvent[] events)
		{
			return new AnimationClip { length = length, events = events };
		}

		private static AnimationEvent Event(float time, string function, int parameter)
		{
			return new AnimationEvent { time = time, functionName = function, intParameter = parameter };
		}

		private static void TutorialButtons(GameObject hud)
		{
			GameObject go = MenuScenes.Child(hud, "TutorialButtons", 0, 0);
			TutorialButtonsGUI buttons = go.AddComponent<TutorialButtonsGUI>();
			buttons.transition = Panel(go);
			buttons.leftButton = MenuScenes.Button(go, "LeftButton", "", 160, 120, "");
			buttons.leftText = buttons.leftButton.transform.Find("Caption").GetComponent<GUI3DText>();
			buttons.rightButton = MenuScenes.Button(go, "RightButton", "", 800, 120, "");
			buttons.rightText = buttons.rightButton.transform.Find("Caption").GetComponent<GUI3DText>();
			buttons.leftButton.gameObject.SetActive(false);
			buttons.rightButton.gameObject.SetActive(false);
			// A pulse between the rest size and a fifth bigger, once a second.
			buttons.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.2f), new Keyframe(1f, 1f));
			buttons.curve.postWrapMode = WrapMode.Loop;
		}

		private static void TutorialProgress(GameObject hud)
		{
			GameObject go = MenuScenes.Child(hud, "TutorialProgress", 0, 0);
			TutorialProgressGUI progress = go.AddComponent<TutorialProgressGUI>();
			GameObject title = MenuScenes.Child(go, "Title", 0, 0);
			progress.titleTransition = Panel(title);
			progress.titleText = MenuScenes.Text(title, "TitleText", "", 200, 600);
			progress.stepDescriptionText = MenuScenes.Text(title, "Description", "", 200, 570);
			progress.progressText = MenuScenes.Text(title, "ProgressText", "", 200, 540);
			GameObject bar = MenuScenes.Child(go, "ProgressBar", 200, 510);
			progress.progressBarTransition = Panel(bar);
			progress.progressBar = bar.AddComponent<GUI3DProgressBar>();
			progress.progressBar.ObjectSize = new Vector2(200, 20);
			GameObject icon = MenuScenes.Child(go, "CompleteIcon", 340, 570);
			progress.missionCompleteIconTransition = icon.AddComponent<GUI3DPopFrontTransition>();
			progress.missionCompleteIconTransition.StartOnEnable = false;
			progress.Icon = icon.AddComponent<GUI3DObject>();
			progress.Icon.ObjectSize = new Vector2(40, 40);
		}

		private static void TutorialReaper(GameObject hud)
		{
			GameObject go = MenuScenes.Child(hud, "TutorialReaper", 0, 0);
			TutorialReaperGUI reaper = go.AddComponent<TutorialReaperGUI>();
			reaper.transition = Panel(go);
			reaper.descriptionText = MenuScenes.Text(go, "Description", "", 480, 300);
			reaper.tildeImage = Image(go, "Tilde", 600, 300);
			reaper.ipadIdleImage = Image(go, "IpadIdle", 480, 400);
			reaper.ipadTapImage = Image(go, "IpadTap", 480, 400);
			reaper.grimmyImage = Image(go, "Grimmy", 480, 400);
			reaper.adrenalineBarImage = Image(go, "AdrenalineBar", 480, 400);
			GameObject tap = MenuScenes.Child(go, "TapToContinue", 0, 0);
			reaper.tapToContinueTransition = Panel(tap);
			MenuScenes.Text(tap, "Caption", "", 480, 240).gameObject.AddComponent<TextPerPlatform>();
		}

		// The transition that brings a panel in and out as the code asks.
		private static GUI3DTransition Panel(GameObject go)
		{
			GUI3DTransition transition = go.AddComponent<GUI3DTransition>();
			transition.StartOnEnable = false;
			transition.HideOffset = new Vector3(0f, -UnityEngine.Screen.height, 0f);
			return transition;
		}

		private static void Pop(GameObject go)
		{
			go.AddComponent<GUI3DPopFrontTransition>().StartOnEnable = false;
		}

		private static Transform Image(GameObject parent, string name, float x, float y)
		{
			GUI3DObject image = MenuScenes.Child(parent, name, x, y).AddComponent<GUI3DObject>();
			image.ObjectSize = new Vector2(100, 100);
			return image.transform;
		}
	}
}
