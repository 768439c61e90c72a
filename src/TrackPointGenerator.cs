/*
 * Base for turning waypoints into track points. The base GeneratePoints returns null, and
 * subclasses share one static list as a scratch buffer.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackPointGenerator {

    public TrackPointGeneratorType type;

    public TrackPointGenerator(TrackPointGeneratorType type) {
        this.type = type;
    }

    protected static List<TrackPoint> trackPoints = new List<TrackPoint>();

    public virtual TrackPoint[] GeneratePoints(TrackWaypoint[] waypoints) {
        return null;
    }
}
