/*
 * Describes a cross-section of the track at one point: a frame made from position and rotation,
 * and a 2D profile in that frame whose x runs along tangent and whose y runs along normal.
 * leftSegment and rightSegment are the profile's corner points. The floor is straight between them
 * and runs from each corner toward the edge point at (±halfWidth, 0), continuing past it on the
 * same line. The position, normal and rotation queries pick the same one of these three pieces
 * from a lateral offset, and Transform moves the waypoint between chunk and world space.
 */
using UnityEngine;

public struct TrackWaypoint : IDataSerializable
{
    [DataSerializable]
    public Vector3 position;
    [DataSerializable]
    public Quaternion rotation;
    [DataSerializable(defaultValueFloat = 17f)]
    public float halfWidth;
    [DataSerializable(defaultValueFloat = 17f)]
    public float height;
    [DataSerializable(defaultValueV1 = -5, defaultValueV2 = -2)]
    public Vector2 leftSegment;
    [DataSerializable(defaultValueV1 = 5, defaultValueV2 = -2)]
    public Vector2 rightSegment;
    [DataSerializable]
    public Color32 trackColor;
    [DataSerializable]
    public Color32 sidewallColor;
    [DataSerializable]
    public bool dontTrackCamera;

    /// <summary>
    /// Not written by Serialize; TrackChunk reads the two distances as the position along the
    /// chunk, as a fraction and in units, and reads interpolatedStartAt as the index into the
    /// interpolated array where a raw waypoint's segment begins.
    /// </summary>
    public float trackDistanceNormalized;
    public float trackDistanceAbsolute;
    public int interpolatedStartAt;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("rotation", ref rotation);
        dataSerializer.Serialize("halfWidth", ref halfWidth);
        dataSerializer.Serialize("height", ref height);
        dataSerializer.Serialize("leftSegment", ref leftSegment);
        dataSerializer.Serialize("rightSegment", ref rightSegment);
        dataSerializer.Serialize("trackColor", ref trackColor);
        dataSerializer.Serialize("sidewallColor", ref sidewallColor);
        dataSerializer.Serialize("dontTrackCamera", ref dontTrackCamera);
    }

    /// <summary>
    /// normal, forward and tangent are the waypoint's local up, forward and right axes; tangent is
    /// the lateral axis that the profile's x values run along.
    /// </summary>
    public Vector3 normal
    {
        get
        {
            return rotation * Vector3.up;
        }
    }
    public Vector3 forward
    {
        get
        {
            return rotation * Vector3.forward;
        }
    }
    public Vector3 tangent
    {
        get
        {
            return rotation * Vector3.right;
        }
    }
    public Vector3 positionLeft
    {
        get
        {
            // Flat edge point at halfWidth along the tangent, ignoring the profile's height.
            return this.position - this.tangent * this.halfWidth;
        }
    }
    public Vector3 positionRight
    {
        get
        {
            return this.position + this.tangent * this.halfWidth;
        }
    }
    public Vector3 positionSegmentLeft
    {
        get
        {
            // Corner point of the profile, offset by its y along normal and by its x along
            // tangent.
            return this.position + this.normal * this.leftSegment.y + this.tangent * this.leftSegment.x;
        }
    }
    public Vector3 positionSegmentRight
    {
        get
        {
            return this.position + this.normal * this.rightSegment.y + this.tangent * this.rightSegment.x;
        }
    }
    public Vector3 positionMiddle
    {
        get
        {
            return GetTrackPosition(0f);
        }
    }

    public void Transform(Vector3 tPosition, Quaternion tRotation)
    {
        // Maps from chunk-local space into the given frame: rotate, then offset, for both position
        // and rotation.
        this.position = tRotation * position + tPosition;
        this.rotation = tRotation * rotation;
    }

    public TrackWaypoint Transformed(Vector3 tPosition, Quaternion tRotation)
    {
        // A struct copy is transformed, so this waypoint stays unchanged.
        var wp = this;
        wp.Transform(tPosition, tRotation);
        return wp;
    }
    public Vector3 GetTrackPosition(float tangentDistance)
    {
        // Comparing these ratios picks the same piece as comparing tangentDistance with the corner
        // x values, as long as halfWidth is positive.
        var normalizedTangentDistance = tangentDistance / halfWidth;
        var normalizedLeftSegmentWidth = leftSegment.x / halfWidth;
        var normalizedRightSegmentWidth = rightSegment.x / halfWidth;

        if (normalizedTangentDistance > normalizedRightSegmentWidth)
        {
            // need to extrapolate
            var rtrackDistance = new Vector2(halfWidth, 0f) - rightSegment;
            // With the defaults halfWidth 17 and corners (-5,-2) and (5,-2), an offset of 11 lies
            // past the right corner: the step to the edge is (12,2) and mult is (11-5)/12 = 0.5,
            // so the point lies 6 further out and 1 higher than the corner, at height -1; an
            // offset of 17 reaches height 0.
            var mult = ((tangentDistance - rightSegment.x) / rtrackDistance.x);
            rtrackDistance = rtrackDistance * mult;
            return positionSegmentRight + rtrackDistance.x * tangent + rtrackDistance.y * normal;
        }
        else if (normalizedTangentDistance < normalizedLeftSegmentWidth)
        {
            // need to extrapolate
            var rtrackDistance = new Vector2(-halfWidth, 0f) - leftSegment;
            var mult = ((tangentDistance - leftSegment.x) / rtrackDistance.x);
            rtrackDistance = rtrackDistance * mult;
            return positionSegmentLeft + rtrackDistance.x * tangent + rtrackDistance.y * normal;
        }
        else
        {
            var rtrackDistance = rightSegment - leftSegment;
            // Between the corners an offset of 0 gives mult (0+5)/10 = 0.5, halfway from the left
            // corner to the right one, which is the centre at height -2.
            var mult = ((tangentDistance - leftSegment.x) / rtrackDistance.x);
            rtrackDistance = rtrackDistance * mult;
            return positionSegmentLeft + rtrackDistance.x * tangent + rtrackDistance.y * normal;
        }
    }

    public Vector3 GetTrackNormal(float tangentDistance)
    {
        var normalizedTangentDistance = tangentDistance / halfWidth;
        var normalizedLeftSegmentWidth = leftSegment.x / halfWidth;
        var normalizedRightSegmentWidth = rightSegment.x / halfWidth;

        if (normalizedTangentDistance > normalizedRightSegmentWidth)
        {
            // need to extrapolate
            var rtrackDistance = new Vector2(halfWidth, 0f) - rightSegment;
            // The normal is the piece's direction turned 90 degrees in the profile plane: the
            // outer right step (12,2) gives (-2,12), which leans inward, and a flat middle (10,0)
            // gives straight up.
            return rotation * new Vector3(-rtrackDistance.y, rtrackDistance.x).normalized;
        }
        else if (normalizedTangentDistance < normalizedLeftSegmentWidth)
        {
            // need to extrapolate
            var rtrackDistance = new Vector2(-halfWidth, 0f) - leftSegment;
            // On the left the step points outward toward -x, so the turn goes the other way to
            // keep the normal facing up; (-12,2) gives (2,12).
            return rotation * new Vector3(rtrackDistance.y, -rtrackDistance.x).normalized;
        }
        else
        {
            var rtrackDistance = rightSegment - leftSegment;
            return rotation * new Vector3(-rtrackDistance.y, rtrackDistance.x).normalized;
        }
    }

    public void GetTrackPositionAndNormal(float tangentDistance, out Vector3 outPosition, out Vector3 outNormal)
    {
        var normalizedTangentDistance = tangentDistance / halfWidth;
        var normalizedLeftSegmentWidth = leftSegment.x / halfWidth;
        var normalizedRightSegmentWidth = rightSegment.x / halfWidth;

        // Combines GetTrackPosition and GetTrackNormal with the same three pieces, reading the
        // axes once and adding the corner inline instead of through positionSegmentLeft or
        // positionSegmentRight.
        var _tangent = tangent;
        var _normal = normal;

        if (normalizedTangentDistance > normalizedRightSegmentWidth)
        {
            // need to extrapolate
            var rtrackDistance = new Vector2(halfWidth, 0f) - rightSegment;
            outNormal = rotation * new Vector3(-rtrackDistance.y, rtrackDistance.x).normalized;
            var mult = ((tangentDistance - rightSegment.x) / rtrackDistance.x);

            outPosition = position + (rtrackDistance.x * mult + rightSegment.x) * _tangent + (rtrackDistance.y * mult + rightSegment.y) * _normal;
        }
        else if (normalizedTangentDistance < normalizedLeftSegmentWidth)
        {
            // need to extrapolate
            var rtrackDistance = new Vector2(-halfWidth, 0f) - leftSegment;
            outNormal = rotation * new Vector3(rtrackDistance.y, -rtrackDistance.x).normalized;
            var mult = ((tangentDistance - leftSegment.x) / rtrackDistance.x);

            outPosition = position + (rtrackDistance.x * mult + leftSegment.x) * _tangent + (rtrackDistance.y * mult + leftSegment.y) * _normal;
        }
        else
        {
            var rtrackDistance = rightSegment - leftSegment;
            outNormal = rotation * new Vector3(-rtrackDistance.y, rtrackDistance.x).normalized;
            var mult = ((tangentDistance - leftSegment.x) / rtrackDistance.x);

            outPosition = position + (rtrackDistance.x * mult + leftSegment.x) * _tangent + (rtrackDistance.y * mult + leftSegment.y) * _normal;
        }
    }

    public Vector3 GetTrackTangent(float tangentDistance)
    {
        var normalizedTangentDistance = tangentDistance / halfWidth;
        var normalizedLeftSegmentWidth = leftSegment.x / halfWidth;
        var normalizedRightSegmentWidth = rightSegment.x / halfWidth;

        if (normalizedTangentDistance > normalizedRightSegmentWidth)
        {
            // Returns a direction in the waypoint's own 2D profile plane, not rotated; each piece
            // points toward +x, so the left piece runs from the edge to the corner.
            return (new Vector2(halfWidth, 0f) - rightSegment).normalized;
        }
        else if (normalizedTangentDistance < normalizedLeftSegmentWidth)
        {
            return (leftSegment - new Vector2(-halfWidth, 0f)).normalized;
        }
        else
        {
            return (rightSegment - leftSegment).normalized;
        }
    }

    public Quaternion GetTrackRotation(float tangentDistance)
    {
        var trackTangent = GetTrackTangent(tangentDistance);
        // Turns the waypoint's right axis onto the slope of the piece at this offset.
        return rotation * Quaternion.FromToRotation(Vector3.right, trackTangent);
    }

    public Vector3 GetCeilPosition(float tangentDistance)
    {
        // The ceiling is flat, at height along normal, and follows no profile.
        return position + tangent * tangentDistance + normal * height;
    }

    public float GetFloorCeilDistance(float tangentDistance)
    {
        var ceilPos = GetCeilPosition(tangentDistance);
        var floorPos = GetTrackPosition(tangentDistance);
        // With the defaults, the centre has its ceiling at 17 and its floor at -2, giving 19; at
        // an offset of 11 the floor is at -1, giving 18.
        return Vector3.Dot(ceilPos - floorPos, normal);
    }

    public bool EqualsIgnoringPositionAndRotation(TrackWaypoint waypoint)
    {
        // Compares only the profile and the colors, so dontTrackCamera and the distance fields are
        // ignored as well; Unity's Vector2 == allows a tiny tolerance, while the float fields must
        // match exactly.
        return halfWidth == waypoint.halfWidth
                && height == waypoint.height
                && leftSegment == waypoint.leftSegment
                && rightSegment == waypoint.rightSegment
                && trackColor.r == waypoint.trackColor.r
                && trackColor.g == waypoint.trackColor.g
                && trackColor.b == waypoint.trackColor.b
                && trackColor.a == waypoint.trackColor.a
                && sidewallColor.r == waypoint.sidewallColor.r
                && sidewallColor.g == waypoint.sidewallColor.g
                && sidewallColor.b == waypoint.sidewallColor.b
                && sidewallColor.a == waypoint.sidewallColor.a;
    }
}
