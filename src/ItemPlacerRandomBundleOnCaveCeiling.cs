/*
 * Places a bundle on a cave roof. It picks a random distance along the chunk and lifts the
 * waypoint position along its normal by the waypoint height plus the cave's roofHeight. Negating
 * the hit normal makes the bundle face down. The spot is rejected if the bundle's check sphere
 * overlaps anything.
 */
using UnityEngine;

public class ItemPlacerRandomBundleOnCaveCeiling : ItemPlacerRandomBundle
{
    protected override bool GetBundlePosition(RandomGenerator rnd, ItemsBundle bundle, TrackChunk chunk,
                                              out Vector3 position, out Vector3 normal, out Quaternion rotation)
    {
        position = Vector3.zero;
        normal = Vector3.up;
        rotation = Quaternion.identity;

        // This cast needs the chunk's sidewall generator to be a SidewallMeshGeneratorCave, so
        // only cave chunks may reach this method.
        SidewallMeshGeneratorCave sidewallMeshGeneratorCave = (SidewallMeshGeneratorCave)chunk.sidewallMeshGenerator;
        TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);

        position = hitInfo.waypoint.position + hitInfo.waypoint.normal *
                    (hitInfo.waypoint.height + sidewallMeshGeneratorCave.roofHeight);

        normal = -hitInfo.hitNormal;
        rotation = Quaternion.LookRotation(hitInfo.waypoint.forward, normal);

        if (CheckCollision(position + bundle.spanwerCheckOffset, bundle.spanwerCheckRadius))
        {
            return false;
        }

        return true;
    }
}
