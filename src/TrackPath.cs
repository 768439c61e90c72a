using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The live chain of chunks of one track (the main one, or the portal's): chunks are added at the
/// end from the generator, each starting where the last one ends, and removed from the start by
/// id. Items are not made with their chunk but queued and made a few per frame
/// (CreateItemsInQueue). Distances along the path are the chunks' absoluteDistance plus the
/// distance into the chunk.
/// </summary>
public class TrackPath
{
	private class QueuedItem
	{
		public TrackChunkBehavior chunkBehavior;
		public Func<bool> create;
		/// <summary>
		/// For an entry that makes several items: true while it has more to make.
		/// </summary>
		public Func<bool> more;
	}

	private TrackGenerator generator;
	private Vector3 position;
	private Quaternion rotation;
	private List<TrackChunkBehavior> chunks = new List<TrackChunkBehavior>();
	private List<QueuedItem> itemQueue = new List<QueuedItem>();

	public TrackPath(TrackGenerator generator, Vector3 position, Quaternion rotation)
	{
		this.generator = generator;
		this.position = position;
		this.rotation = rotation;
	}

	public TrackGenerator Generator
	{
		get { return generator; }
	}

	public int ChunksAliveCount
	{
		get { return chunks.Count; }
	}

	////////////////////////////////////////////////////////////////////
	// Adding and removing chunks
	////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Adds the generator's next chunk; null when it has none.
	/// </summary>
	public TrackChunkBehavior AddChunk()
	{
		TrackChunk chunk = generator.GetNextChunk();
		if (chunk == null)
		{
			return null;
		}
		return AddChunk(chunk);
	}

	public TrackChunkBehavior AddStraightChunk(float length)
	{
		return AddChunk(generator.GetStraightChunk(length, GetLastChunk()));
	}

	private TrackChunkBehavior AddChunk(TrackChunk chunk)
	{
		TrackChunk lastChunk = GetLastChunk();
		chunk.MatchLastChunkLastWaypoint(lastChunk);
		chunk.Init(generator.InterpolationResolution);
		chunk.InitPosition(lastChunk, position, rotation);
		if (chunk.waypointModifier != null)
		{
			chunk.waypointModifier.Modify(chunk);
		}

		TrackChunkBehavior chunkBehavior = TrackChunkBehavior.Create(chunk, lastChunk);
		chunks.Add(chunkBehavior);

		// The segment's items, and the decorations the mesh asked for, go to the queue in order.
		if (chunk.items != null)
		{
			for (int i = 0; i < chunk.items.Length; i++)
			{
				QueueItemReference(chunkBehavior, chunk.items[i]);
			}
		}
		if (chunk.extraDecorations != null)
		{
			for (int i = 0; i < chunk.extraDecorations.Count; i++)
			{
				QueueItemReference(chunkBehavior, chunk.extraDecorations[i]);
			}
		}

		generator.OnChunkAdded(this, chunkBehavior);
		return chunkBehavior;
	}

	public void RemoveChunksWithIdBelow(int id)
	{
		while (chunks.Count > 0 && chunks[0].chunk.id < id)
		{
			RemoveChunk(chunks[0]);
		}
	}

	public void RemoveAllChunks()
	{
		while (chunks.Count > 0)
		{
			RemoveChunk(chunks[chunks.Count - 1]);
		}
		itemQueue.Clear();
	}

	private void RemoveChunk(TrackChunkBehavior chunkBehavior)
	{
		chunks.Remove(chunkBehavior);
		itemQueue.RemoveAll(queued => queued.chunkBehavior == chunkBehavior);
		generator.OnChunkRemoved(chunkBehavior);
		chunkBehavior.Clear();
		UnityEngine.Object.Destroy(chunkBehavior.gameObject);
	}

	/// <summary>
	/// Hands every chunk, and the items still queued for them, to another path.
	/// </summary>
	public void MigrateChunksTo(TrackPath path)
	{
		path.chunks.AddRange(chunks);
		path.itemQueue.AddRange(itemQueue);
		chunks.Clear();
		itemQueue.Clear();
	}

	////////////////////////////////////////////////////////////////////
	// Items
	////////////////////////////////////////////////////////////////////
	public void QueueItem(TrackChunkBehavior chunkBehavior, Func<bool> create)
	{
		QueueItems(chunkBehavior, create, null);
	}

	/// <summary>
	/// Queues an entry that makes one item each time, as long as more says there are more.
	/// </summary>
	public void QueueItems(TrackChunkBehavior chunkBehavior, Func<bool> create, Func<bool> more)
	{
		QueuedItem queued = new QueuedItem();
		queued.chunkBehavior = chunkBehavior;
		queued.create = create;
		queued.more = more;
		itemQueue.Add(queued);
	}

	private void QueueItemReference(TrackChunkBehavior chunkBehavior, ItemReference itemReference)
	{
		QueueItem(chunkBehavior, () => CreateItem(chunkBehavior, itemReference));
	}

	private bool CreateItem(TrackChunkBehavior chunkBehavior, ItemReference itemReference)
	{
		// A selector stands for one of its items, picked when the item is made.
		SegmentItemReferenceSelector selector = itemReference as SegmentItemReferenceSelector;
		if (selector != null)
		{
			itemReference = selector.SelectItem(generator.Rnd);
			if (itemReference == null)
			{
				return false;
			}
		}

		Item item = MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem(itemReference, chunkBehavior.chunk, chunkBehavior);
		if (item == null)
		{
			return false;
		}
		chunkBehavior.AddItem(item);
		return true;
	}

	/// <summary>
	/// Makes up to count of the queued items, oldest first.
	/// </summary>
	public void CreateItemsInQueue(int count)
	{
		for (int i = 0; i < count && itemQueue.Count > 0; i++)
		{
			QueuedItem queued = itemQueue[0];
			queued.create();
			if (queued.more == null || !queued.more())
			{
				itemQueue.Remove(queued);
			}
		}
	}

	public bool HasItem(string itemId)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].HasItem(itemId))
			{
				return true;
			}
		}
		return false;
	}

	public bool HasItemType(ItemType itemType)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].HasItemType(itemType))
			{
				return true;
			}
		}
		return false;
	}

	////////////////////////////////////////////////////////////////////
	// Chunk lookups
	////////////////////////////////////////////////////////////////////
	public TrackChunkBehavior GetLastChunkBehavior()
	{
		return chunks.Count > 0 ? chunks[chunks.Count - 1] : null;
	}

	public TrackChunk GetLastChunk()
	{
		return chunks.Count > 0 ? chunks[chunks.Count - 1].chunk : null;
	}

	public TrackChunkBehavior GetChunkBehavior(TrackChunk chunk)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].chunk == chunk)
			{
				return chunks[i];
			}
		}
		return null;
	}

	public TrackChunkBehavior GetChunkBehavior(int chunkId)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks[i].chunk.id == chunkId)
			{
				return chunks[i];
			}
		}
		return null;
	}

	public TrackChunkBehavior GetNextChunkBehavior(TrackChunk chunk)
	{
		for (int i = 0; i < chunks.Count - 1; i++)
		{
			if (chunks[i].chunk == chunk)
			{
				return chunks[i + 1];
			}
		}
		return null;
	}

	////////////////////////////////////////////////////////////////////
	// Distances along the path
	////////////////////////////////////////////////////////////////////
	/// <summary>
	/// The track at distance ahead of a point given by its chunk and the distance into it; no
	/// chunk in the result when that is past the chunks alive.
	/// </summary>
	public TrackChunkHitInfo GetChunkAheadInfo(TrackChunk chunk, float trackDistanceAbsolute, float distance)
	{
		if (chunk == null)
		{
			return new TrackChunkHitInfo();
		}
		return GetInfoAtPathDistance(chunk.absoluteDistance + trackDistanceAbsolute + distance);
	}

	public TrackChunkHitInfo GetChunkBehindInfo(TrackChunk chunk, float trackDistanceAbsolute, float distance)
	{
		if (chunk == null)
		{
			return new TrackChunkHitInfo();
		}
		return GetInfoAtPathDistance(chunk.absoluteDistance + trackDistanceAbsolute - distance);
	}

	private TrackChunkHitInfo GetInfoAtPathDistance(float pathDistance)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			TrackChunk chunk = chunks[i].chunk;
			if (pathDistance >= chunk.absoluteDistance && pathDistance <= chunk.absoluteDistance + chunk.Length())
			{
				return chunk.CalculateHitInfo(pathDistance - chunk.absoluteDistance);
			}
		}
		return new TrackChunkHitInfo();
	}

	/// <summary>
	/// Distance along the path to a recorded point (chunk id, normalized distance in it); -1 when
	/// that chunk is not alive.
	/// </summary>
	public float GetTrackDistanceUpToChunk(int chunkId, float trackDistanceNormalized)
	{
		TrackChunkBehavior chunkBehavior = GetChunkBehavior(chunkId);
		if (chunkBehavior == null)
		{
			return -1f;
		}
		return chunkBehavior.chunk.absoluteDistance + trackDistanceNormalized * chunkBehavior.chunk.Length();
	}

	/// <summary>
	/// The floor of the chunk the position is over, ignoring platform items. A chunk counts when
	/// its surface faces against down and the position is above it or at most distance under it;
	/// of several, the nearest surface.
	/// </summary>
	public TrackChunkHitInfo GetChunkBelowInfoWithoutPlatforms(Vector3 position, Vector3 down, Vector3 forward, float distance)
	{
		TrackChunkHitInfo result = new TrackChunkHitInfo();
		for (int i = 0; i < chunks.Count; i++)
		{
			TrackChunkHitInfo hitInfo;
			if (chunks[i].chunk.IsPointInside(position, out hitInfo)
				&& hitInfo.hitDistance >= -distance
				&& Vector3.Dot(hitInfo.hitNormal, down) < 0f
				&& (result.chunk == null || hitInfo.hitDistance < result.hitDistance))
			{
				result = hitInfo;
			}
		}
		return result;
	}

	/// <summary>
	/// Straight-line distance from the player to the far end of the last chunk.
	/// </summary>
	public float GetLastChunkDistanceToPlayer(Component player)
	{
		TrackChunk lastChunk = GetLastChunk();
		if (lastChunk == null)
		{
			return 0f;
		}
		return lastChunk.GetLastWaypointDistanceToPosition(player.transform.position);
	}

	/// <summary>
	/// Distance along the track from the player to the end of the last chunk.
	/// </summary>
	public float GetLastChunkTrackDistanceToPlayer(Component player)
	{
		TrackChunk lastChunk = GetLastChunk();
		if (lastChunk == null)
		{
			return 0f;
		}
		return lastChunk.absoluteDistance + lastChunk.Length() - GetPathDistance(player.transform.position);
	}

	/// <summary>
	/// Distance along the path of the point on the track nearest to position: from the chunk it
	/// is in, or else from the chunk whose ends are nearest.
	/// </summary>
	private float GetPathDistance(Vector3 position)
	{
		TrackChunk nearest = null;
		float nearestDistance = 0f;
		for (int i = 0; i < chunks.Count; i++)
		{
			TrackChunk chunk = chunks[i].chunk;
			TrackChunkHitInfo hitInfo;
			if (chunk.IsPointInside(position, out hitInfo))
			{
				return hitInfo.pathDistanceAbsolute;
			}
			float distance = chunk.GetMinDistanceToPosition(position);
			if (nearest == null || distance < nearestDistance)
			{
				nearest = chunk;
				nearestDistance = distance;
			}
		}
		return nearest != null ? nearest.CalculateHitInfo(position).pathDistanceAbsolute : 0f;
	}
}
