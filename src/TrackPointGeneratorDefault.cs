/*
 * Converts each waypoint into exactly one track point by offsetting from the waypoint's position
 * along its tangent and normal.
 */
using UnityEngine;

public class TrackPointGeneratorDefault : TrackPointGenerator {
    public TrackPointGeneratorDefault() : base(TrackPointGeneratorType.Default) { }

    public override TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints) {
        return GeneratePointsDefault(waypoints);
    }

    public static TrackPoint[] GeneratePointsDefault(TrackWaypoint[] waypoints) {
        // The shared list is cleared first and copied out by ToArray, so the caller owns the
        // returned array while the list is reused by the next call.
        trackPoints.Clear();
        // One struct is reused. Every field is overwritten each iteration, and Add stores a copy.
        TrackPoint trackPoint = new TrackPoint();

        int waypointsLength = waypoints.Length;
        for (int i = 0; i < waypointsLength; i++) {
            TrackWaypoint waypoint = waypoints[i];
            Vector3 tangent = waypoint.tangent;
            Vector3 normal = waypoint.normal;

            // The edges sit halfWidth along the tangent on either side. Position (0,0,0), tangent
            // (1,0,0) and halfWidth 3 give right (3,0,0) and left (-3,0,0).
            trackPoint.right = waypoint.position + tangent * waypoint.halfWidth;
            trackPoint.left = waypoint.position - tangent * waypoint.halfWidth;
            trackPoint.normal = normal;
            trackPoint.tangent = tangent;
            trackPoint.height = waypoint.height;
            // Segment offsets are 2D, with x along the tangent and y along the normal.
            trackPoint.leftSegment = waypoint.position + tangent * waypoint.leftSegment.x + normal * waypoint.leftSegment.y;
            trackPoint.rightSegment = waypoint.position + tangent * waypoint.rightSegment.x + normal * waypoint.rightSegment.y;
            trackPoint.trackColor = waypoint.trackColor;
            trackPoint.sidewallColor = waypoint.sidewallColor;

            trackPoints.Add(trackPoint);
        }

        return trackPoints.ToArray();
    }
}
