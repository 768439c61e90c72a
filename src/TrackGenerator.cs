using UnityEngine;

/// <summary>
/// Feeds a TrackPath its chunks: segment after segment (GetNextSegment, chosen by the subclass),
/// each cut into its chunks, numbered on from the id Reset gives. Everything random comes from one
/// generator seeded in Init, so the same seed builds the same track with the same items.
/// </summary>
public class TrackGenerator : MonoBehaviour
{
	/// <summary>
	/// Interpolated points per span between two waypoints of a chunk.
	/// </summary>
	public int InterpolationResolution = 8;

	protected RandomGenerator rnd = new RandomGenerator();
	private int randomSeed = 1;
	private int nextChunkId;
	private Segment currentSegment;

	public RandomGenerator Rnd
	{
		get { return rnd; }
	}

	public void RandomizeSeed()
	{
		// A zero seed would make the generator return zeros only.
		randomSeed = Random.Range(1, int.MaxValue);
	}

	public virtual void Reset(int nextId)
	{
		nextChunkId = nextId;
		currentSegment = null;
	}

	public virtual void Init()
	{
		rnd.Init(randomSeed);
		currentSegment = null;
	}

	/// <summary>
	/// Loads the segments the generator uses, ahead of the run.
	/// </summary>
	public virtual void InitAssets()
	{
	}

	/// <summary>
	/// The next chunk of the current segment, going on to a new segment when it has none left;
	/// null when the generator has no more segments.
	/// </summary>
	public TrackChunk GetNextChunk()
	{
		while (currentSegment == null || !currentSegment.HasNextChunk())
		{
			currentSegment = GetNextSegment();
			if (currentSegment == null)
			{
				return null;
			}
			currentSegment.Init(rnd.randomSeed);
		}

		TrackChunk chunk = currentSegment.GetNextChunk();
		chunk.id = nextChunkId++;
		chunk.segment = currentSegment;
		chunk.debugInfo.segmentId = currentSegment.id;
		return chunk;
	}

	/// <summary>
	/// A straight chunk of len with the cross-section of copyLookFrom, numbered as the next chunk.
	/// </summary>
	public TrackChunk GetStraightChunk(float len, TrackChunk copyLookFrom)
	{
		TrackChunk chunk = TrackChunk.GetStraightChunk(len, copyLookFrom);
		chunk.id = nextChunkId++;
		chunk.debugInfo.segmentId = "straight";
		return chunk;
	}

	protected virtual Segment GetNextSegment()
	{
		return null;
	}

	/// <summary>
	/// Called once a chunk of this generator is in the scene; generators queue the items they
	/// place on it in the path's item queue.
	/// </summary>
	public virtual void OnChunkAdded(TrackPath path, TrackChunkBehavior chunkBehavior)
	{
	}

	/// <summary>
	/// Called before a chunk is cleared and destroyed, for what the generator placed on it.
	/// </summary>
	public virtual void OnChunkRemoved(TrackChunkBehavior chunkBehavior)
	{
	}
}
