using UnityEngine;

/// <summary>
/// The versus race's track, the same for both racers: it is rolled from the race's own seed. The
/// start piece, then pieces from the race's list until its length is laid, then the finish piece,
/// then more pieces to ride out on. The flags are where the start and the finish pieces begin.
/// The race's items come from the placers (ItemPlacerManager).
/// </summary>
public class VersusTrackGenerator : TrackGenerator
{
	public const string START_ID = "VersusStart";
	public const string END_ID = "VersusEnd";

	private static VersusTrackGenerator instance;

	private Segment start;
	private Segment end;
	private Segment[] middles = new Segment[0];
	private VersusTrackData track;
	private int segmentsLaid;
	private bool lengthLaid;
	private bool endLaid;
	private float startFlagPosition;
	private float endFlagPosition;

	public static VersusTrackGenerator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (VersusTrackGenerator)FindObjectOfType(typeof(VersusTrackGenerator));
			}
			return instance;
		}
	}

	public float StartFlagPosition
	{
		get { return startFlagPosition; }
	}

	public float EndFlagPosition
	{
		get { return endFlagPosition; }
	}

	public override void InitAssets()
	{
		track = VersusManager.Instance.CurrentVersus.track;
		Segment[] segments = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_VERSUS_TRACK, null);
		System.Collections.Generic.List<Segment> found = new System.Collections.Generic.List<Segment>();
		for (int i = 0; i < segments.Length; i++)
		{
			if (segments[i].id == START_ID)
			{
				start = segments[i];
			}
			else if (segments[i].id == END_ID)
			{
				end = segments[i];
			}
			else if (System.Array.IndexOf(track.chunksIds, segments[i].id) >= 0)
			{
				found.Add(segments[i]);
			}
		}
		middles = found.ToArray();
	}

	public override void Reset(int nextId)
	{
		base.Reset(nextId);
		segmentsLaid = 0;
		lengthLaid = false;
		endLaid = false;
	}

	public override void Init()
	{
		base.Init();
		InitAssets();
		rnd.Init(track.seed);
		segmentsLaid = 0;
		lengthLaid = false;
		endLaid = false;
		startFlagPosition = 0f;
		endFlagPosition = track.length;
	}

	protected override Segment GetNextSegment()
	{
		segmentsLaid++;
		if (segmentsLaid == 1)
		{
			return start;
		}
		if (lengthLaid && !endLaid)
		{
			endLaid = true;
			return end;
		}
		return middles.Length > 0 ? middles[rnd.Range(0, middles.Length)] : end;
	}

	public override void OnChunkAdded(TrackPath path, TrackChunkBehavior chunkBehavior)
	{
		TrackChunk chunk = chunkBehavior.chunk;
		if (chunk.debugInfo.chunkNumber == 0 && chunk.segment == start && segmentsLaid == 1)
		{
			startFlagPosition = chunk.absoluteDistance;
			// The finish is the race's length past the start, where its piece will be laid.
			endFlagPosition = startFlagPosition + track.length;
		}
		if (chunk.debugInfo.chunkNumber == 0 && chunk.segment == end && endLaid)
		{
			endFlagPosition = chunk.absoluteDistance;
		}
		if (chunk.absoluteDistance + chunk.Length() - startFlagPosition >= track.length)
		{
			lengthLaid = true;
		}

		ItemPlacerQueue items = MonoBehaviorSingleton<ItemPlacerManager>.Instance.GetAmountItemsToCreate(rnd, chunkBehavior);
		if (!items.IsEmpty())
		{
			path.QueueItems(chunkBehavior, () => MonoBehaviorSingleton<ItemPlacerManager>.Instance.AddItem(chunkBehavior, rnd, items), () => !items.IsEmpty());
		}
	}
}
