using UnityEngine;

/// <summary>
/// The tutorial's track: its steps' segments in name order. The next step is laid only once the
/// player reaches the end of the current one (StepEndReached, from the step's door); until then
/// the track ends there. Each step, as it begins, shows its hint (the reaper's explanation, until
/// the player taps, and the pulsing button) and the tutorial's progress (steps done of all).
/// </summary>
public class TutorialTrackGenerator : TrackGenerator
{
	private static TutorialTrackGenerator instance;

	/// <summary>
	/// One per step segment, in the same order.
	/// </summary>
	public TutorialStep[] stepsInfo = new TutorialStep[0];

	private Segment[] steps;
	private int nextStep;
	private bool stepEndReached;
	private bool hudShown;
	private bool reaperShown;

	public static TutorialTrackGenerator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (TutorialTrackGenerator)FindObjectOfType(typeof(TutorialTrackGenerator));
			}
			return instance;
		}
	}

	public override void InitAssets()
	{
		steps = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_TUTORIAL, null);
	}

	public override void Reset(int nextId)
	{
		base.Reset(nextId);
		nextStep = 0;
		stepEndReached = true;
		HideHud();
	}

	public override void Init()
	{
		base.Init();
		if (steps == null)
		{
			InitAssets();
		}
		nextStep = 0;
		stepEndReached = true;
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoTutorialHud", true);
		ShowStep(0);
	}

	public void StepEndReached()
	{
		stepEndReached = true;
		// The step after the one whose door was reached begins (its segment is laid next).
		ShowStep(nextStep);
	}

	/// <summary>
	/// Leaves the tutorial: the main generator carries the track on from the chunks laid so far.
	/// </summary>
	public void SkipTutorial()
	{
		MonoBehaviorSingleton<TrackManager>.Instance.SwitchToTrackGenerator(MonoBehaviorSingleton<TrackManager>.Instance.MainTrackGenerator);
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHud", true);
	}

	protected override Segment GetNextSegment()
	{
		if (!stepEndReached || nextStep >= steps.Length)
		{
			return null;
		}
		stepEndReached = false;
		return steps[nextStep++];
	}

	/// <summary>
	/// The reaper's explanation stays until the player taps, once its tap-to-continue shows.
	/// </summary>
	public void Update()
	{
		if (reaperShown
			&& MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.tapToContinueTransition.CurrentState == GUI3DTransition.States.Show
			&& (Input.GetButtonDown("Fire1") || GUI3DPadController.CheckPadFire()))
		{
			reaperShown = false;
			MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.Hide();
		}
	}

	private void ShowStep(int index)
	{
		hudShown = true;
		TutorialProgressGUI progress = MonoBehaviorSingletonGUI3D<TutorialProgressGUI>.Instance;
		TutorialButtonsGUI buttons = MonoBehaviorSingletonGUI3D<TutorialButtonsGUI>.Instance;
		if (index >= steps.Length)
		{
			// Past the last door: all steps done.
			progress.UpdateProgress(index, steps.Length);
			buttons.Hide();
			if (reaperShown)
			{
				reaperShown = false;
				MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.Hide();
			}
			// The tutorial is over: the run goes on as a normal one.
			SkipTutorial();
			return;
		}

		TutorialStep step = stepsInfo[index];
		progress.ShowTitle(step.title);
		progress.ShowProgressInteger(step.description, index, steps.Length);
		MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.Show(step.description, step.image);
		reaperShown = true;
		if (!string.IsNullOrEmpty(step.leftButtonText))
		{
			buttons.ShowLeft(step.leftButtonText);
		}
		else if (!string.IsNullOrEmpty(step.rightButtonText))
		{
			buttons.ShowRight(step.rightButtonText);
		}
		else
		{
			buttons.Hide();
		}
	}

	private void HideHud()
	{
		if (!hudShown)
		{
			return;
		}
		hudShown = false;
		reaperShown = false;
		MonoBehaviorSingletonGUI3D<TutorialButtonsGUI>.Instance.Hide();
		MonoBehaviorSingletonGUI3D<TutorialProgressGUI>.Instance.Hide();
		MonoBehaviorSingletonGUI3D<TutorialReaperGUI>.Instance.Hide();
	}
}
