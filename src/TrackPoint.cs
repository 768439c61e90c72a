/*
 * Cross-section of the track at one point: edge positions, inner segment points, orientation and
 * colours, with width, centre and forward derived from them.
 */
using UnityEngine;

public struct TrackPoint {
    public Vector3 left, right, normal, tangent;
    public Vector3 leftSegment, rightSegment;

    public float height;
    public Color32 trackColor;
    public Color32 sidewallColor;

    public float width {
        get { return (right - left).magnitude; }
    }

    public Vector3 position {
        get { return left + (right - left) * 0.5f; }
    }

    public Vector3 forward {
        get { return Vector3.Cross(normal, tangent); }
    }
}
