/*
 * Places one piece of track in the world and answers spatial queries against it. The serialized
 * fields hold the raw waypoints and generator settings. Init builds interpolatedWaypoints and the
 * local bounds, and InitPosition sets position, rotation and inverseRotation, usually by attaching
 * the chunk to the end of the previous one. Both should run before the transform, hit and item
 * methods, which work in chunk-local space and convert results back with position and rotation.
 * Flip and MatchLastChunkLastWaypoint copy the waypoint and item arrays before editing them,
 * because CloneConfiguration lets several chunks share those arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class TrackChunk : IDataSerializable
{
    public const float TRACK_TANGENT_DISTANCE_TOLERANCE = 1f;

    [DataSerializable(factory = typeof(TrackChunkStartPositionFactory), inlineEditing = false)]
    public TrackChunkStartPosition startPosition;
    [DataSerializable(factory = typeof(TrackWaypointFactory))]
    public TrackWaypoint[] waypoints;
    [DataSerializable]
    public WaypointInterpolatorType waypointInterpolatorType;
    [DataSerializable(factory = typeof(TrackMeshGeneratorFactory))]
    public TrackMeshGenerator trackMeshGenerator;
    [DataSerializable(factory = typeof(SidewallMeshGeneratorFactory))]
    public SidewallMeshGenerator sidewallMeshGenerator;
    [DataSerializable(factory = typeof(ExtraSidewallMeshGeneratorFactory))]
    public ExtraSidewallMeshGenerator extraSidewallMeshGenerator;
    [DataSerializable(factory = typeof(ItemGeneratorFactory))]
    public ItemGenerator itemGenerator;
    [DataSerializable(factory = typeof(WaypointModifierFactory))]
    public WaypointModifier waypointModifier;
    [DataSerializable(factory = typeof(ItemReferenceFactory))]
    public ItemReference[] items;
    [DataSerializable]
    public TrackMaterialType trackType;
    [DataSerializable]
    public Vector3 position;
    [DataSerializable]
    public Quaternion rotation;

    /// <summary>
    /// Not serialized; the parameterless constructor sets it to -1.
    /// </summary>
    public int id;

    /// <summary>
    /// Filled by Init from waypoints; every lookup that interpolates reads this array rather than
    /// waypoints.
    /// </summary>
    public TrackWaypoint[] interpolatedWaypoints;
    /// <summary>
    /// Must be refreshed whenever rotation changes, since every global-to-local conversion reads it
    /// instead of inverting rotation.
    /// </summary>
    public Quaternion inverseRotation;
    /// <summary>
    /// Axis-aligned in chunk-local space and spanning the interpolated waypoint positions;
    /// IntersectsBounds compares against it in that space.
    /// </summary>
    public Bounds bounds;
    public Segment segment;
    public TrackChunkDebugInfo debugInfo;
    public bool allowRemoveTraps;
    /// <summary>
    /// Track distance from the first chunk's start to this chunk's start, summed up by
    /// InitPosition; hit info adds the in-chunk distance to it.
    /// </summary>
    public float absoluteDistance;
    public List<ItemReference> extraDecorations;

    public TrackChunk()
        : this(-1)
    {
    }

    public TrackChunk(int id)
    {
        this.id = id;

        debugInfo.segmentId = "unknown";
    }

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("startPosition", ref startPosition, DefaultDataSerializableFactory<TrackChunkStartPosition>.Instance);
        dataSerializer.Serialize("waypoints", ref waypoints, DefaultDataSerializableFactory<TrackWaypoint>.Instance);
        dataSerializer.Serialize("waypointInterpolatorType", ref waypointInterpolatorType);
        dataSerializer.Serialize("trackMeshGenerator", ref trackMeshGenerator, TrackMeshGeneratorFactory.Instance);
        dataSerializer.Serialize("sidewallMeshGenerator", ref sidewallMeshGenerator, SidewallMeshGeneratorFactory.Instance);
        dataSerializer.Serialize("extraSidewallMeshGenerator", ref extraSidewallMeshGenerator, ExtraSidewallMeshGeneratorFactory.Instance);
        dataSerializer.Serialize("itemGenerator", ref itemGenerator, ItemGeneratorFactory.Instance);
        dataSerializer.Serialize("waypointModifier", ref waypointModifier, WaypointModifierFactory.Instance);
        dataSerializer.Serialize("items", ref items, DefaultDataSerializableFactory<ItemReference>.Instance);
        dataSerializer.Serialize("trackType", ref trackType);
        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("rotation", ref rotation);
    }

    public bool CanBeInitialized()
    {
        // Two waypoints are the minimum, because the length, end-waypoint and segment code below
        // reads a first and a last waypoint and at least one segment between them.
        return waypoints != null && waypoints.Length >= 2;
    }

    public void Init(int interpolationResolution)
    {
        interpolatedWaypoints = WaypointInterpolatorFactory.GetInterpolator(waypointInterpolatorType).Generate(waypoints, interpolationResolution);

        if (interpolatedWaypoints.Length > 0)
        {
            // Seeding min and max with the first point lets the loop stop before index 0; for
            // points (0,0,0), (4,1,-2) and (-3,0,5) the box becomes min (-3,0,-2), max (4,1,5).
            var min = interpolatedWaypoints[0].position;
            var max = interpolatedWaypoints[0].position;

            for (var i = interpolatedWaypoints.Length - 1; i > 0; i--)
            {
                min = Vector3.Min(min, interpolatedWaypoints[i].position);
                max = Vector3.Max(max, interpolatedWaypoints[i].position);
            }

            bounds.SetMinMax(min, max);
        }
        else
        {
            // With no interpolated points the bounds collapse to a zero-size box at the chunk
            // origin.
            bounds.SetMinMax(Vector3.zero, Vector3.zero);
        }
    }

    public void InitPosition(TrackChunk lastChunk)
    {
        InitPosition(lastChunk, Vector3.zero, Quaternion.identity);
    }

    public void InitPosition(Vector3 defaultPosition, Quaternion defaultRotation)
    {
        InitPosition(null, defaultPosition, defaultRotation);
    }

    public void InitPosition(TrackChunk lastChunk, Vector3 defaultPosition, Quaternion defaultRotation)
    {
        if (lastChunk != null)
        {
            // LastWaypoint returns a copy of the struct, so moving it into world space leaves
            // lastChunk's array untouched.
            var lastChunkEnd = lastChunk.LastWaypoint();
            lastChunkEnd.Transform(lastChunk.position, lastChunk.rotation);
            // Distances chain: a chunk placed after two chunks of Length 100 and 150, the first
            // starting at 0, gets absoluteDistance 250.
            absoluteDistance = lastChunk.absoluteDistance + lastChunk.Length();

            var globalPos = lastChunkEnd.position;
            // Only the end's forward direction is kept; passing world up makes the new chunk's
            // frame level in roll, whatever the previous waypoint's roll.
            var globalRot = Quaternion.LookRotation(lastChunkEnd.forward, Vector3.up);

            position = globalPos;
            rotation = globalRot;
        }
        else
        {
            position = defaultPosition;
            rotation = defaultRotation;
        }
        // Recomputed on both paths so that local conversions match the new rotation.
        inverseRotation = Quaternion.Inverse(rotation);
    }

    public void MatchLastChunkLastWaypoint(TrackChunk lastChunk)
    {
        if (lastChunk != null && lastChunk.waypoints.Length > 0 && waypoints.Length > 0)
        {
            var lastChunkEnd = lastChunk.LastWaypoint();

            // Only the cross-section and the colors are compared; this chunk keeps the position
            // and rotation of its own first waypoint below.
            if (!waypoints[0].EqualsIgnoringPositionAndRotation(lastChunkEnd))
            {
                // The array may be shared with other chunks through CloneConfiguration, so it is
                // copied before the first entry is replaced.
                waypoints = (TrackWaypoint[])waypoints.Clone();
                lastChunkEnd.position = waypoints[0].position;
                lastChunkEnd.rotation = waypoints[0].rotation;
                // The first waypoint now carries every field of the previous end except position
                // and rotation, including its distance and start-index fields.
                waypoints[0] = lastChunkEnd;
            }
        }
    }

    public TrackWaypoint FirstWaypoint()
    {
        return waypoints[0];
    }

    public TrackWaypoint LastWaypoint()
    {
        return waypoints[waypoints.Length-1];
    }

    public float Length()
    {
        // Relies on trackDistanceAbsolute of the last raw waypoint having been filled; this class
        // never writes it.
        return waypoints[waypoints.Length-1].trackDistanceAbsolute;
    }

    public Vector3 TransformLocalPositionToGlobal(Vector3 pos)
    {
        // Local to world: rotate, then offset. The inverse methods below undo this in the reverse
        // order using inverseRotation.
        return rotation * pos + position;
    }

    public Quaternion TransformLocalRotationToGlobal(Quaternion rot)
    {
        return rotation * rot;
    }

    public Vector3 TransformGlobalPositionToLocal(Vector3 pos)
    {
        return inverseRotation * (pos - position);
    }

    public Quaternion TransformGlobalRotationToLocal(Quaternion rot)
    {
        return inverseRotation * rot;
    }

    public bool IsPointInside(Vector3 worldPos)
    {
        TrackChunkHitInfo _;
        return IsPointInside(worldPos, out _, false);
    }

    public bool IsPointInside(Vector3 worldPos, out TrackChunkHitInfo hitInfo)
    {
        return IsPointInside(worldPos, out hitInfo, true);
    }

    private bool IsPointInside(Vector3 worldPos, out TrackChunkHitInfo hitInfo, bool fillHitInfo)
    {
        var localPos = TransformGlobalPositionToLocal(worldPos);

        // Each pass tests the segment between waypoints _i and _i+1, and the last waypoint only
        // serves as an end, so a chunk with n waypoints yields n-1 segments.
        for (int i = waypoints.Length-1 /*intentionally ignore last WP*/, _i = 0; _i < i; _i++)
        {
            var wpBegin = waypoints[_i];
            var wpEnd = waypoints[_i+1];

            // rough checks to see which waypoint we ought to interpolate
            if (MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(wpBegin.position, wpEnd.position, localPos) > 1f)
            {
                // A segment is skipped only when the point projects past its end along the centre
                // line and along both edge lines; the edge lines catch points that lie past the
                // end on the outer side of a curve.
                var wpBeginTanned = wpBegin.tangent * wpBegin.halfWidth;
                var wpBeginLeft = wpBegin.position - wpBeginTanned;

                var wpEndTanned = wpEnd.tangent * wpEnd.halfWidth;
                var wpEndLeft = wpEnd.position - wpEndTanned;

                if (MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(wpBeginLeft, wpEndLeft, localPos) > 1f)
                {
                    var wpBeginRight = wpBegin.position + wpBeginTanned;
                    var wpEndRight = wpEnd.position + wpEndTanned;

                    if (MathUtils.ProjectPointToLineSegmentIgnoringYAndReturnT(wpBeginRight, wpEndRight, localPos) > 1f)
                    {
                        continue;
                    }
                }
            }

            float tWP;

            // Interpolation starts at the interpolated index stored on the segment's start
            // waypoint, and tWP reports where along the match the point lies.
            var interpolated = WaypointInterpolator.Interpolate(interpolatedWaypoints, localPos, out tWP, wpBegin.interpolatedStartAt);

            // Only the first segment accepts points behind its start, down to tWP -1, and any
            // segment rejects tWP above 1. The first segment that passes the rough checks decides
            // the result, and later segments are not tried.
            if ((_i == 0 && tWP < -1f) || tWP > 1f)
            {
                hitInfo = new TrackChunkHitInfo();
                return false;
            }

            // Callers that only need the yes/no answer skip the hit computation; hitInfo is still
            // assigned because it is an out parameter.
            if (fillHitInfo)
            {
                hitInfo = FillHitInfo(interpolated, localPos);
            }
            else
            {
                hitInfo = new TrackChunkHitInfo();
            }
            return true;
        }

        hitInfo = new TrackChunkHitInfo();
        return false;
    }
    public bool IntersectsBounds(Bounds worldBounds)
    {
        // Only the centre is moved into chunk space; the extents keep their world sizes and are
        // compared as an axis-aligned box in chunk space.
        worldBounds.center = TransformGlobalPositionToLocal(worldBounds.center);
        return worldBounds.Intersects(bounds);
    }
    public TrackChunkHitInfo CalculateHitInfo(float distanceAbsolute)
    {
        // The interpolator takes a fraction of the chunk, so a distance of 50 on a chunk of Length
        // 200 looks up 0.25. The interpolated waypoint's own position then serves as the query
        // point, so the lateral offset is zero.
        var localPos = WaypointInterpolator.InterpolateFromTrackDistance(interpolatedWaypoints, distanceAbsolute / Length());
        return FillHitInfo(localPos, localPos.position);
    }

    public TrackChunkHitInfo CalculateHitInfo(Vector3 worldPos)
    {
        var localPos = TransformGlobalPositionToLocal(worldPos);
        var interpolated = WaypointInterpolator.Interpolate(interpolatedWaypoints, localPos);
        return FillHitInfo(interpolated, localPos);
    }

    private TrackChunkHitInfo FillHitInfo(TrackWaypoint waypoint, Vector3 localPos)
    {
        // Every value below is computed in chunk-local space and moved into world space by the
        // final Transform call; hitPlatform stays false.
        TrackChunkHitInfo hitInfo = new TrackChunkHitInfo();
        hitInfo.chunk = this;
        hitInfo.waypoint = waypoint;
        // The distance from the plane through the waypoint, with the tangent as its normal, is the
        // lateral offset across the track, which selects the floor point and floor normal on the
        // cross-section.
        hitInfo.pathTangetDistance = MathUtils.PointPlaneDistance(localPos, waypoint.tangent, waypoint.position);
        waypoint.GetTrackPositionAndNormal(hitInfo.pathTangetDistance, out hitInfo.hitPoint, out hitInfo.hitNormal);
        hitInfo.hitForward = waypoint.forward;
        // Height of the query point over the floor point, measured along the waypoint's up axis
        // rather than the tilted floor normal; hitDistance receives the same value.
        hitInfo.pathPlaneDistance = MathUtils.PointPlaneDistance(localPos, waypoint.normal, hitInfo.hitPoint);
        hitInfo.hitDistance = hitInfo.pathPlaneDistance;
        // The in-chunk distance added to the chunk's start distance gives the distance along the
        // whole track.
        hitInfo.pathDistanceAbsolute = absoluteDistance + waypoint.trackDistanceAbsolute;

        hitInfo.Transform(position, rotation);
        return hitInfo;
    }
    public void GetPositionAndRotationFromItemReference(ItemReference itemReference, out Vector3 localPosition, out Quaternion localRotation)
    {
        // trackDistance is a fraction of the chunk, matching what
        // GetItemReferenceFromPositionAndRotation stores; positionOffset is added in chunk axes,
        // while trackRotation is relative to the waypoint's rotation.
        var waypoint = WaypointInterpolator.InterpolateFromTrackDistance(interpolatedWaypoints, itemReference.trackDistance);
        localPosition = waypoint.position + itemReference.positionOffset;
        localRotation = waypoint.rotation * itemReference.trackRotation;
    }

    public void GetItemReferenceFromPositionAndRotation(Vector3 localPosition, Quaternion localRotation, ItemReference itemReference)
    {
        // Inverse of the method above: the nearest interpolated waypoint supplies the fraction,
        // and the remaining offset and the rotation are stored relative to it.
        var waypoint = WaypointInterpolator.Interpolate(interpolatedWaypoints, localPosition);
        itemReference.trackDistance = waypoint.trackDistanceNormalized;
        itemReference.positionOffset = localPosition - waypoint.position;
        itemReference.trackRotation = Quaternion.Inverse(waypoint.rotation) * localRotation;
    }

    public TrackChunk CloneConfiguration()
    {
        // Shallow copy: arrays and generator objects are shared with this chunk, while id becomes
        // -1 and position, rotation, interpolatedWaypoints and extraDecorations keep their
        // defaults, so the copy needs Init and InitPosition.
        return new TrackChunk {
            startPosition = startPosition,
            waypoints = waypoints,
            waypointInterpolatorType = waypointInterpolatorType,
            trackMeshGenerator = trackMeshGenerator,
            sidewallMeshGenerator = sidewallMeshGenerator,
            extraSidewallMeshGenerator = extraSidewallMeshGenerator,
            itemGenerator = itemGenerator,
            waypointModifier = waypointModifier,
            trackType = trackType,
            items = items,
            bounds = bounds,
        };
    }

    public static TrackChunk GetStraightChunk(float len, TrackChunk chunkCopyLookFrom = null)
    {
        var data = new TrackChunk();

        // These defaults equal the serializer defaults on TrackWaypoint; a given chunk replaces
        // them with its last waypoint's profile, so the straight piece continues that
        // cross-section.
        var defaultHalfWidth = 17f;
        var defaultHeight = 17f;
        var defaultLeft = new Vector2(-5, -2);
        var defaultRight = new Vector2(5, -2);

        if (chunkCopyLookFrom != null)
        {
            var wp = chunkCopyLookFrom.waypoints[chunkCopyLookFrom.waypoints.Length-1];
            defaultHalfWidth = wp.halfWidth;
            defaultHeight = wp.height;
            defaultLeft = wp.leftSegment;
            defaultRight = wp.rightSegment;
        }

        data.waypoints = new TrackWaypoint[2];
        data.waypoints[0].halfWidth = defaultHalfWidth;
        data.waypoints[0].height = defaultHeight;
        data.waypoints[0].leftSegment = defaultLeft;
        data.waypoints[0].rightSegment = defaultRight;
        data.waypoints[0].trackColor = Color.white;
        data.waypoints[0].sidewallColor = Color.white;
        data.waypoints[0].rotation = Quaternion.identity;
        data.waypoints[1].halfWidth = defaultHalfWidth;
        data.waypoints[1].height = defaultHeight;
        data.waypoints[1].leftSegment = defaultLeft;
        data.waypoints[1].rightSegment = defaultRight;
        // Waypoint 0 stays at the origin, so the chunk runs straight along local +Z for len units,
        // with identity rotation at both ends.
        data.waypoints[1].position = new Vector3(0f, 0f, len);
        data.waypoints[1].trackColor = Color.white;
        data.waypoints[1].sidewallColor = Color.white;
        data.waypoints[1].rotation = Quaternion.identity;

        if (chunkCopyLookFrom != null)
        {
            data.waypointInterpolatorType = chunkCopyLookFrom.waypointInterpolatorType;
            data.trackMeshGenerator = chunkCopyLookFrom.trackMeshGenerator;
            data.sidewallMeshGenerator = chunkCopyLookFrom.sidewallMeshGenerator;
        }
        else
        {
            data.waypointInterpolatorType = WaypointInterpolatorType.CubicHermitSpline;
            // With no chunk to copy from, the generators come from the factories by index;
            // position, rotation and the other generators keep their defaults.
            data.trackMeshGenerator = (TrackMeshGenerator)TrackMeshGeneratorFactory.Instance.GetInstance(1);
            data.sidewallMeshGenerator = (SidewallMeshGenerator)SidewallMeshGeneratorFactory.Instance.GetInstance(1);
        }

        return data;
    }

    public void Flip()
    {
        // Mirrors the chunk across its local YZ plane by negating X on the start position, the
        // waypoints and the items.
        startPosition.position.x = -startPosition.position.x;

        // Copied before editing, so chunks that share the array through CloneConfiguration keep
        // the unmirrored waypoints.
        waypoints = (TrackWaypoint[]) waypoints.Clone();

        for (var i = 0; i < waypoints.Length; i++)
        {
            waypoints[i].position.x *= -1;
            waypoints[i].rotation = MirrorRotation(waypoints[i].rotation);
            // Mirroring turns left into right, so the profile points swap sides and their X values
            // flip; the defaults (-5,-2) and (5,-2) come back unchanged, while a left (-6,-2) with
            // a right (4,-1) becomes a left (-4,-1) with a right (6,-2).
            var tmp = waypoints[i].leftSegment;
            waypoints[i].leftSegment = waypoints[i].rightSegment;
            waypoints[i].rightSegment = tmp;
            waypoints[i].leftSegment.x *= -1;
            waypoints[i].rightSegment.x *= -1;
        }

        if (items == null)
        {
            return;
        }

        items = (ItemReference[]) items.Clone();

        for (var i = 0; i < items.Length; i++)
        {
            // Each entry is cloned as well, so the edits below don't reach references held by the
            // source array.
            items[i] = items[i].Clone();
            items[i].positionOffset.x *= -1;
            items[i].trackRotation = MirrorRotation(items[i].trackRotation);
            // A negative X scale mirrors the item's own geometry to match its mirrored placement.
            items[i].scale.x *= -1;
        }
    }

    private Quaternion MirrorRotation(Quaternion rotation)
    {
        float angle;
        Vector3 axis;

        rotation.ToAngleAxis(out angle, out axis);

        // Reflecting in X maps a rotation to one with the same angle about the axis (x, -y, -z); a
        // 30 degree turn about up becomes 30 degrees about down, which is the same turn in the
        // other direction.
        axis[1] *= -1;
        axis[2] *= -1;
        rotation = Quaternion.AngleAxis(angle, axis);

        return rotation;
    }

    public void AddExtraDecoration(ItemReference itemReference)
    {
        if (extraDecorations == null)
        {
            // Created on first use; RemoveExtraDecorations sets the list back to null rather than
            // clearing it.
            extraDecorations = new List<ItemReference>();
        }

        extraDecorations.Add(itemReference);
    }

    public void RemoveExtraDecorations()
    {
        extraDecorations = null;
    }

    public void AddItems(ItemReference[] itemsToAdd)
    {
        if (itemsToAdd.Length > 0)
        {
            // An empty current array is replaced by the caller's array itself, not by a copy;
            // otherwise a new array holds the old items followed by the new ones.
            if (items == null || items.Length == 0)
            {
                items = itemsToAdd;
            }
            else
            {
                var extendedItems = new ItemReference[items.Length + itemsToAdd.Length];
                Array.Copy(items, extendedItems, items.Length);
                Array.Copy(itemsToAdd, 0, extendedItems, items.Length, itemsToAdd.Length);
                items = extendedItems;
            }
        }
    }

    public float GetMinDistanceToPosition(Vector3 pos)
    {
        // Measures only in the chunk's horizontal XZ plane, to whichever end waypoint is nearer:
        // ends at squared distances 25 and 100 give 5.
        pos = TransformGlobalPositionToLocal(pos);

        var p1 = waypoints[0].position - pos;
        var p2 = waypoints[waypoints.Length - 1].position - pos;

        var d1 = p1.x * p1.x + p1.z * p1.z;
        var d2 = p2.x * p2.x + p2.z * p2.z;

        return Mathf.Sqrt(Mathf.Min(d1, d2));
    }

    public float GetLastWaypointDistanceToPosition(Vector3 pos)
    {
        pos = TransformGlobalPositionToLocal(pos);

        // Takes the farthest of the last waypoint's left edge, centre and right edge in the XZ
        // plane, so the result covers the whole end line as seen from the point.
        var p1 = waypoints[waypoints.Length-1].positionLeft - pos;
        var p2 = waypoints[waypoints.Length-1].position - pos;
        var p3 = waypoints[waypoints.Length-1].positionRight - pos;

        var d1 = p1.x * p1.x + p1.z * p1.z;
        var d2 = p2.x * p2.x + p2.z * p2.z;
        var d3 = p3.x * p3.x + p3.z * p3.z;

        return (Mathf.Sqrt(Mathf.Max(Mathf.Max(d1, d2), d3)));
    }
}

/// <summary>
/// Result of a point or distance query; FillHitInfo fills it in chunk space, and Transform then
/// moves its points and directions into world space, which leaves the distances unchanged.
/// </summary>
public struct TrackChunkHitInfo
{
    public bool hitPlatform;
    public Vector3 hitPoint;
    public Vector3 hitNormal;
    public Vector3 hitForward;
    public float hitDistance;
    public TrackChunk chunk;
    public TrackWaypoint waypoint;
    public float pathTangetDistance;
    public float pathPlaneDistance;
    public float pathDistanceAbsolute;
    public void Clear()
    {
        chunk = null;
        hitPlatform = false;
        hitPoint = hitNormal = hitForward = Vector3.zero;
        pathTangetDistance = pathPlaneDistance = hitDistance = 0f;
    }

    public void Transform(Vector3 tPosition, Quaternion tRotation)
    {
        // Positions are rotated and then offset, while directions are only rotated.
        waypoint.Transform(tPosition, tRotation);

        hitPoint = tRotation * hitPoint + tPosition;
        hitNormal = tRotation * hitNormal;
        hitForward = tRotation * hitForward;
    }
}

/// <summary>
/// Serialized spawn point in chunk space; Flip negates its x.
/// </summary>
public struct TrackChunkStartPosition : IDataSerializable
{
    [DataSerializable]
    public Vector3 position;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("position", ref position);
    }
}
