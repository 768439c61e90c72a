/*
 * Moves a placed item so that this dock point lands on the chunk's track surface or ceiling. The
 * item is shifted by the same vector as the dock, so it keeps its position relative to the dock.
 * The offset is applied last, in the item's rotated frame.
 */
using UnityEngine;

public class LevelItemDockBehavior : MonoBehaviour
{
	public enum DockType { None, Track, Ceil }

	public Vector3 offset;
	public DockType dock = DockType.Track;

	public void OnDrawGizmos()
	{
		OnDrawGizmosSelected();
	}
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube(transform.position, Vector3.one);
	}

	public void DockTo(Transform itemTransform, TrackChunk chunk)
	{
		Vector3 dockPosition = transform.position;
		Vector3 itemPosition = itemTransform.position;
		switch(dock)
		{
		case DockType.Track:
			itemPosition = DockToTrack(itemPosition, dockPosition, chunk);
			break;
		case DockType.Ceil:
			itemPosition = DockToCeil(itemPosition, dockPosition, chunk);
			break;
		}

		// With DockType.None, or when no chunk is found, only the rotated offset is added.
		itemTransform.position = itemPosition + itemTransform.rotation*offset;
	}

	private Vector3 DockToCeil(Vector3 itemPosition, Vector3 dockPosition, TrackChunk chunk)
	{
		TrackChunkHitInfo wp = chunk.CalculateHitInfo(dockPosition);
		
		if(wp.chunk != null)
		{
			// The ceiling point is taken at the dock's lateral distance across the path.
			itemPosition += wp.waypoint.GetCeilPosition(wp.pathTangetDistance) - dockPosition;
		}

		return itemPosition;
	}

	private Vector3 DockToTrack(Vector3 itemPosition, Vector3 dockPosition, TrackChunk chunk)
	{
		TrackChunkHitInfo wp = chunk.CalculateHitInfo(dockPosition);
		
		if(wp.chunk != null)
		{
			itemPosition += wp.hitPoint - dockPosition;
		}

		return itemPosition;
	}

}
