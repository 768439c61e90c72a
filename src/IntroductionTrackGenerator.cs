using UnityEngine;

/// <summary>
/// The track the introduction plays on: its segment, over and over while the introduction lasts.
/// </summary>
public class IntroductionTrackGenerator : TrackGenerator
{
	private Segment[] segments;

	public override void InitAssets()
	{
		segments = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_INTRO, null);
	}

	public override void Init()
	{
		base.Init();
		if (segments == null)
		{
			InitAssets();
		}
	}

	protected override Segment GetNextSegment()
	{
		return segments.Length > 0 ? segments[0] : null;
	}
}
