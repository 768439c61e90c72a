using UnityEngine;

/// <summary>
/// Places bundles across the track width, keeping a margin from both sidewalls.
/// </summary>
public class ItemPlacerRandomBundleOnTrack : ItemPlacerRandomBundle
{
    protected override bool GetBundlePosition(RandomGenerator rnd, ItemsBundle bundle, TrackChunk chunk,
                                              out Vector3 position, out Vector3 normal, out Quaternion rotation)
    {
        position = Vector3.zero;
        normal = Vector3.up;
        rotation = Quaternion.identity;

        TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);

        //If the minimum distance we computed is smaller than the 20% of the half width, set this distance to be the 20% of the half width
        float minSidewallDistance = bundle.minSidewallDistance;
        if (minSidewallDistance < hitInfo.waypoint.halfWidth * 0.2f)
        {
            // Kept for this placement only, so the bundle's own margin stays as configured.
            minSidewallDistance = hitInfo.waypoint.halfWidth * 0.2f;
        }

        //If the half width is smaller than the minimum sidewall distance, exit, the item can not be spawned
        if (hitInfo.waypoint.halfWidth < minSidewallDistance)
            return false;

        // Maps rnd.value in 0..1 to -1..1 across the usable width, e.g. half width 10 and margin 2
        // gives -8..8.
        float displacement = ((rnd.value - .5f) * 2f) * (hitInfo.waypoint.halfWidth - minSidewallDistance);
        hitInfo.waypoint.GetTrackPositionAndNormal(displacement, out position, out normal);

        if (CheckCollision(position + bundle.spanwerCheckOffset, bundle.spanwerCheckRadius))
        {
            return false;
        }

        rotation = hitInfo.waypoint.GetTrackRotation(displacement);

        return true;
    }
}
