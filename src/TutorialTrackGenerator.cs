using UnityEngine;

/// <summary>
/// The tutorial's track: its steps' segments in name order. The next step is laid only once the
/// player reaches the end of the current one (StepEndReached, from the step's door); until then
/// the track ends there.
/// </summary>
public class TutorialTrackGenerator : TrackGenerator
{
	private static TutorialTrackGenerator instance;

	private Segment[] steps;
	private int nextStep;
	private bool stepEndReached;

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
	}

	public void StepEndReached()
	{
		stepEndReached = true;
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
}
