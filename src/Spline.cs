using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Catmull-Rom curve through the world positions of a rail's nodes, walked by distance along
/// it. Update takes a snapshot, so the nodes may be destroyed afterwards.
/// </summary>
public class Spline
{
	/// <summary>
	/// Samples per segment used to measure lengths.
	/// </summary>
	private const int SAMPLES_PER_SEGMENT = 16;

	public float lengthTotal;

	private Vector3[] points = new Vector3[0];
	private float[] segmentLengths = new float[0];

	public void Update(List<Transform> nodes)
	{
		points = new Vector3[nodes.Count];
		for (int i = 0; i < nodes.Count; i++)
		{
			points[i] = nodes[i].position;
		}

		int segments = Mathf.Max(0, points.Length - 1);
		segmentLengths = new float[segments];
		lengthTotal = 0f;
		for (int s = 0; s < segments; s++)
		{
			float len = 0f;
			Vector3 prev = GetPointOnSegment(s, 0f);
			for (int k = 1; k <= SAMPLES_PER_SEGMENT; k++)
			{
				Vector3 next = GetPointOnSegment(s, (float)k / SAMPLES_PER_SEGMENT);
				len += Vector3.Distance(prev, next);
				prev = next;
			}
			segmentLengths[s] = len;
			lengthTotal += len;
		}
	}

	public Vector3 GetPointAtDistance(float distance)
	{
		int segmentId;
		return GetPointAtDistance(distance, out segmentId);
	}

	/// <summary>
	/// The point distance units along the curve, clamped to its ends; segmentId is the node index
	/// the point's segment starts at.
	/// </summary>
	public Vector3 GetPointAtDistance(float distance, out int segmentId)
	{
		segmentId = 0;
		if (points.Length == 0)
			return Vector3.zero;
		if (segmentLengths.Length == 0)
			return points[0];

		if (distance < 0f)
			distance = 0f;
		for (int s = 0; s < segmentLengths.Length; s++)
		{
			if (distance <= segmentLengths[s] || s == segmentLengths.Length - 1)
			{
				segmentId = s;
				float t = segmentLengths[s] > 0f ? Mathf.Clamp01(distance / segmentLengths[s]) : 0f;
				return GetPointOnSegment(s, t);
			}
			distance -= segmentLengths[s];
		}
		return points[points.Length - 1];
	}

	private Vector3 GetPointOnSegment(int segment, float t)
	{
		Vector3 p0 = points[Mathf.Max(segment - 1, 0)];
		Vector3 p1 = points[segment];
		Vector3 p2 = points[segment + 1];
		Vector3 p3 = points[Mathf.Min(segment + 2, points.Length - 1)];
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
