using UnityEngine;

/// <summary>
/// Turns a chunk's control waypoints into the dense array the mesh and the hit queries use:
/// resolution points per span between two control waypoints, plus the last one. Positions follow
/// the interpolator's curve; the cross-section, colours and rotation are blended along each span.
/// Generate also writes the distance along the track back into the control waypoints, which is
/// where TrackChunk.Length() reads the chunk length.
/// </summary>
public class WaypointInterpolator
{
	public WaypointInterpolatorType type;

	public WaypointInterpolator(WaypointInterpolatorType type)
	{
		this.type = type;
	}

	public TrackWaypoint[] Generate(TrackWaypoint[] waypoints, int resolution)
	{
		if (resolution < 1) {
			resolution = 1;
		}

		int spans = waypoints.Length - 1;
		TrackWaypoint[] result = new TrackWaypoint[spans * resolution + 1];
		for (int span = 0; span < spans; span++) {
			for (int step = 0; step < resolution; step++) {
				float t = (float)step / resolution;
				TrackWaypoint wp = Lerp(waypoints[span], waypoints[span + 1], t);
				wp.position = GetPosition(waypoints, span, t);
				wp.interpolatedStartAt = span * resolution;
				result[span * resolution + step] = wp;
			}
		}
		result[result.Length - 1] = waypoints[spans];
		result[result.Length - 1].interpolatedStartAt = Mathf.Max(0, (spans - 1) * resolution);

		// Distances are measured along the interpolated points, from the chunk start.
		float total = 0f;
		result[0].trackDistanceAbsolute = 0f;
		for (int i = 1; i < result.Length; i++) {
			total += Vector3.Distance(result[i - 1].position, result[i].position);
			result[i].trackDistanceAbsolute = total;
		}
		for (int i = 0; i < result.Length; i++) {
			result[i].trackDistanceNormalized = total > 0f ? result[i].trackDistanceAbsolute / total : 0f;
		}

		for (int i = 0; i < waypoints.Length; i++) {
			int at = i * resolution;
			waypoints[i].trackDistanceAbsolute = result[at].trackDistanceAbsolute;
			waypoints[i].trackDistanceNormalized = result[at].trackDistanceNormalized;
			waypoints[i].interpolatedStartAt = at;
		}

		return result;
	}

	private Vector3 GetPosition(TrackWaypoint[] waypoints, int span, float t)
	{
		Vector3 p0 = waypoints[span].position;
		Vector3 p1 = waypoints[span + 1].position;
		switch (type) {
			case WaypointInterpolatorType.Lineal:
				return Vector3.Lerp(p0, p1, t);
			case WaypointInterpolatorType.DeCasteljau:
				// All control waypoints form one Bezier curve through the first and the last.
				return DeCasteljau(waypoints, (span + t) / (waypoints.Length - 1));
			default:
				// Hermite curve leaving and entering along each waypoint's forward, with tangents
				// as long as the span.
				float len = (p1 - p0).magnitude;
				Vector3 m0 = waypoints[span].forward * len;
				Vector3 m1 = waypoints[span + 1].forward * len;
				float t2 = t * t;
				float t3 = t2 * t;
				return (2f * t3 - 3f * t2 + 1f) * p0 + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * p1 + (t3 - t2) * m1;
		}
	}

	private static Vector3 DeCasteljau(TrackWaypoint[] waypoints, float u)
	{
		Vector3[] points = new Vector3[waypoints.Length];
		for (int i = 0; i < points.Length; i++) {
			points[i] = waypoints[i].position;
		}
		for (int level = points.Length - 1; level > 0; level--) {
			for (int i = 0; i < level; i++) {
				points[i] = points[i] + (points[i + 1] - points[i]) * u;
			}
		}
		return points[0];
	}

	public static TrackWaypoint Interpolate(TrackWaypoint[] interpolated, Vector3 localPos)
	{
		float t;
		return Interpolate(interpolated, localPos, out t, 0);
	}

	/// <summary>
	/// Walks the interpolated points from startAt to the span the point projects onto (in XZ) and
	/// blends there. t is the projection on that span: below 0 before the first span searched,
	/// above 1 past the end of the chunk.
	/// </summary>
	public static TrackWaypoint Interpolate(TrackWaypoint[] interpolated, Vector3 localPos, out float t, int startAt)
	{
		int last = interpolated.Length - 1;
		if (last < 1) {
			t = 0f;
			return interpolated[0];
		}

		int i = Mathf.Clamp(startAt, 0, last - 1);
		t = MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(interpolated[i].position, interpolated[i + 1].position, localPos);
		while (t > 1f && i < last - 1) {
			i++;
			t = MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(interpolated[i].position, interpolated[i + 1].position, localPos);
		}

		return Lerp(interpolated[i], interpolated[i + 1], Mathf.Clamp01(t));
	}

	/// <summary>
	/// The waypoint at a normalized distance along the chunk, clamped to its ends.
	/// </summary>
	public static TrackWaypoint InterpolateFromTrackDistance(TrackWaypoint[] interpolated, float trackDistanceNormalized)
	{
		int last = interpolated.Length - 1;
		if (last < 1 || trackDistanceNormalized <= interpolated[0].trackDistanceNormalized) {
			return interpolated[0];
		}

		for (int i = 0; i < last; i++) {
			float from = interpolated[i].trackDistanceNormalized;
			float to = interpolated[i + 1].trackDistanceNormalized;
			if (trackDistanceNormalized <= to) {
				float t = to > from ? (trackDistanceNormalized - from) / (to - from) : 0f;
				return Lerp(interpolated[i], interpolated[i + 1], t);
			}
		}

		return interpolated[last];
	}

	private static TrackWaypoint Lerp(TrackWaypoint a, TrackWaypoint b, float t)
	{
		TrackWaypoint result = a;
		result.position = Vector3.Lerp(a.position, b.position, t);
		result.rotation = Quaternion.Slerp(a.rotation, b.rotation, t);
		result.halfWidth = Mathf.Lerp(a.halfWidth, b.halfWidth, t);
		result.height = Mathf.Lerp(a.height, b.height, t);
		result.leftSegment = Vector2.Lerp(a.leftSegment, b.leftSegment, t);
		result.rightSegment = Vector2.Lerp(a.rightSegment, b.rightSegment, t);
		result.trackColor = Lerp(a.trackColor, b.trackColor, t);
		result.sidewallColor = Lerp(a.sidewallColor, b.sidewallColor, t);
		result.trackDistanceAbsolute = Mathf.Lerp(a.trackDistanceAbsolute, b.trackDistanceAbsolute, t);
		result.trackDistanceNormalized = Mathf.Lerp(a.trackDistanceNormalized, b.trackDistanceNormalized, t);
		return result;
	}

	private static Color32 Lerp(Color32 a, Color32 b, float t)
	{
		return new Color32((byte)Mathf.Lerp(a.r, b.r, t), (byte)Mathf.Lerp(a.g, b.g, t), (byte)Mathf.Lerp(a.b, b.b, t), (byte)Mathf.Lerp(a.a, b.a, t));
	}
}
