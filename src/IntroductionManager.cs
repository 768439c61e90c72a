using UnityEngine;

/// <summary>
/// The introduction before the very first run (no play yet, in a mode that shows it): the run's track begins with the
/// introduction's segment, the introduction's set (the IntroductionContainer: its camera, Grimmy and the outhouse) stands
/// on that segment and plays its animations while the GUI is in "IntroHud". When they are over, the track goes on with the
/// next generator (the tutorial on a first run) and the GUI with the HUD.
/// </summary>
public class IntroductionManager : MonoBehaviorSingleton<IntroductionManager>
{
	public IntroductionContainer container;

	private bool introductionActive;

	/// <summary>
	/// Known before the first reset, as the TrackManager asks whether to lay the introduction's segment.
	/// </summary>
	protected override void Initialize()
	{
		introductionActive = ConfigParams.Instance.PlaysCount == 0 && GameModeManager.ShowIntroduction();
	}

	public bool IsIntroductionActive()
	{
		return introductionActive;
	}

	/// <summary>
	/// A run's start: the introduction plays only when the run's track begins with it (the TrackManager lays it once).
	/// </summary>
	public void Reset()
	{
		TrackManager trackManager = MonoBehaviorSingleton<TrackManager>.Instance;
		introductionActive = trackManager.CurrentPath.Generator == trackManager.IntroductionTrackGenerator;
		container.gameObject.SetActive(introductionActive);
		if (introductionActive)
		{
			foreach (Animation animation in container.GetComponentsInChildren<Animation>())
			{
				animation.Play();
			}
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoIntroHud", true);
		}
	}

	/// <summary>
	/// The set stands on the introduction's segment: the chunk the player was placed on.
	/// </summary>
	public void SetupIntroductionPlacement()
	{
		if (introductionActive)
		{
			container.introductionSegmentTransform = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior().transform;
		}
	}

	public void Update()
	{
		if (!introductionActive)
		{
			return;
		}
		foreach (Animation animation in container.GetComponentsInChildren<Animation>())
		{
			if (animation.isPlaying)
			{
				return;
			}
		}
		EndIntroduction();
	}

	private void EndIntroduction()
	{
		introductionActive = false;
		TrackManager trackManager = MonoBehaviorSingleton<TrackManager>.Instance;
		trackManager.SwitchToTrackGenerator(trackManager.GetNextTrackGenerator());
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHud", true);
	}
}
