/*
 * A debug probe, active in edit mode, that asks the current path each Update for the chunk below,
 * ignoring platforms, along this object's down axis. It shows the chunk id, its behavior and the
 * hit point in the inspector, and draws the result as gizmos.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestChunkBelowBehavior : MonoBehaviour
{
	public int chunkBelowId;
	public TrackChunkBehavior chunkBelowBehavior;
	public Vector3 hitPosition;
	private TrackChunkHitInfo hitInfo;

	public void Update()
	{
		hitInfo = TrackManager.Instance.CurrentPath.GetChunkBelowInfoWithoutPlatforms(transform.position, -transform.up, transform.forward, 1);

		if(hitInfo.chunk != null)
		{
			chunkBelowBehavior = TrackManager.Instance.CurrentPath.GetChunkBehavior(hitInfo.chunk);
			chunkBelowId = hitInfo.chunk.id;
			hitPosition = hitInfo.hitPoint;
		}
		else
		{
			chunkBelowBehavior = null;
			// -1 and a zero vector mark that no chunk was found.
			chunkBelowId = -1;
			hitPosition = Vector3.zero;
		}
	}

	public void OnDrawGizmos()
	{
		OnDrawGizmosSelected();
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		// The blue line and spheres show the probe and its down direction. The red ones link the
		// hit waypoint to the hit point.
		Gizmos.DrawLine(transform.position, transform.position - transform.up*4);
		Gizmos.DrawSphere(transform.position, 0.5f);
		Gizmos.DrawSphere(transform.position - transform.up, 0.2f);
		if(hitInfo.chunk != null)
		{
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(hitInfo.hitPoint, 0.2f);
			Gizmos.DrawSphere(hitInfo.waypoint.position, 0.2f);
			Gizmos.DrawLine(hitInfo.waypoint.position, hitInfo.hitPoint);
		}
	}
}
