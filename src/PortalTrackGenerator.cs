using UnityEngine;

/// <summary>
/// The bonus track behind a portal, from the Treasure segments: a start, then straight and curved
/// middles, then the end with the way out; after the end it goes on with middles.
/// </summary>
public class PortalTrackGenerator : TrackGenerator
{
	private static PortalTrackGenerator instance;

	public int MiddleSegments = 4;

	private Segment[] start;
	private Segment[] middle;
	private Segment[] curve;
	private Segment[] end;
	private int segmentNumber;

	public static PortalTrackGenerator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (PortalTrackGenerator)FindObjectOfType(typeof(PortalTrackGenerator));
			}
			return instance;
		}
	}

	public override void InitAssets()
	{
		start = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_START);
		middle = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_MIDDLE);
		curve = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_CURVE);
		end = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_END);
	}

	public override void Reset(int nextId)
	{
		base.Reset(nextId);
		segmentNumber = 0;
	}

	public override void Init()
	{
		base.Init();
		if (start == null)
		{
			InitAssets();
		}
		segmentNumber = 0;
	}

	protected override Segment GetNextSegment()
	{
		Segment[] group;
		if (segmentNumber == 0)
		{
			group = start;
		}
		else if (segmentNumber > MiddleSegments)
		{
			group = end;
		}
		else
		{
			group = rnd.value < 0.5f ? middle : curve;
		}
		segmentNumber = segmentNumber > MiddleSegments ? 1 : segmentNumber + 1;
		return group.Length > 0 ? group[rnd.Range(0, group.Length)] : null;
	}
}
