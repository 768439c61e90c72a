/*
 * Places a bundle on a cave side wall at a random distance along the chunk, halfway up the
 * waypoint height. A second random value picks the right edge, facing -tangent, or the left edge,
 * facing +tangent. The spot is rejected if the bundle's check sphere overlaps anything.
 */
using UnityEngine;
public class ItemPlacerRandomBundleOnCaveWall : ItemPlacerRandomBundle
{
    protected override bool GetBundlePosition(RandomGenerator rnd, ItemsBundle bundle, TrackChunk chunk,
                                              out Vector3 position, out Vector3 normal, out Quaternion rotation)
    {
        position = Vector3.zero;
        normal = Vector3.up;
        rotation = Quaternion.identity;

        TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);

        // This is a second draw after the distance draw; values above 0.5 pick the right side.
        if (rnd.value > .5f)
        {
            position = hitInfo.waypoint.positionRight + hitInfo.waypoint.normal * hitInfo.waypoint.height * .5f;
            normal = -hitInfo.waypoint.tangent;
            rotation = Quaternion.LookRotation(hitInfo.waypoint.forward, normal);
        }
        else
        {
            position = hitInfo.waypoint.positionLeft + hitInfo.waypoint.normal * hitInfo.waypoint.height * .5f;
            normal = hitInfo.waypoint.tangent;
            rotation = Quaternion.LookRotation(hitInfo.waypoint.forward, normal);
        }

        if (CheckCollision(position + bundle.spanwerCheckOffset, bundle.spanwerCheckRadius))
        {
            return false;
        }

        return true;
    }
}
