/*
 * A gizmo check for item references on a fixed test chunk. It converts this object's pose to an
 * ItemReference and back, then draws a green sphere at the real position and a red one at the
 * reconstructed position. The spheres coincide when the round trip is exact.
 */
using UnityEngine;

public class TestItemReference : MonoBehaviour
{
	
	private TrackChunk GetTrackChunk()
	{
		// The chunk is a straight 100-unit run along world z with identical cross sections at both
		// ends, so any mismatch comes from the conversion itself and not from the track shape.
		TrackChunk chunk = new TrackChunk();
		chunk.waypoints = new TrackWaypoint[2];
		chunk.waypoints[0].position = Vector3.zero;
		chunk.waypoints[0].rotation = Quaternion.identity;
		chunk.waypoints[0].leftSegment = new Vector2(-5f, -2f);
		chunk.waypoints[0].rightSegment = new Vector2(5f, -2f);
		chunk.waypoints[0].halfWidth = 17f;
		chunk.waypoints[1].position = new Vector3(0f, 0f, 100f);
		chunk.waypoints[1].rotation = Quaternion.identity;
		chunk.waypoints[1].leftSegment = new Vector2(-5f, -2f);
		chunk.waypoints[1].rightSegment = new Vector2(5f, -2f);
		chunk.waypoints[1].halfWidth = 17f;
		chunk.position = Vector3.zero;
		chunk.rotation = Quaternion.identity;
		chunk.waypointInterpolatorType = WaypointInterpolatorType.CubicHermitSpline;
		chunk.Init(8);
		return chunk;
	}
	
	public void OnDrawGizmosSelected()
	{
		OnDrawGizmos();
	}
	
	public void OnDrawGizmos()
	{
		// The chunk and reference are rebuilt on every gizmo draw, so the check follows the object
		// live as it moves.
		TrackChunk chunk = GetTrackChunk();
		ItemReference itemRef = new ItemReference();
		
		chunk.GetItemReferenceFromPositionAndRotation(transform.position, transform.rotation, itemRef);
		
		Vector3 position;
		Quaternion rotation;
		
		chunk.GetPositionAndRotationFromItemReference(itemRef, out position, out rotation);
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(transform.position, 2f);
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(position, 2f);
	}

}
