/*
 * Scatters single items, picked at random from itemsIds, across the driving surface of a chunk.
 * Group spacing works as in the bundle placer: GetAmountItemsToCreate returns a group size once
 * enough distance has passed. Each AddItem call picks an id and finds a sideways spot clear of the
 * sidewalls, optionally raising it off the floor. It rejects overlaps, then creates the item with
 * random scale and spin and records its sphere in the shared collection.
 */
using System;
using UnityEngine;

public class ItemPlacerRandomOnTrack : ItemPlacer
{
    public enum PlacementValidationLogic
    {
        SphereCast,
        SpheresCollection
    }

    public string[] itemsIds;
    public float minFloorDistance;
    public float maxFloorDistance;
    public bool createNewItemIfPoolIsEmpty;

    public int amountToPreinstantiate = 5;

    public int averageItemSeparationMeters = 80;
    public float maxFloorAngleTolerance = 10.0f;
    public float minScale = 0.8f;
    public float maxScale = 1.2f;
    public float minRotation = -15f;
    public float maxRotation = 15f;

    public float startingDistanceWithoutItems = 200;
    public float minDistanceBetweenItemsGroup = 200;
    public float maxDistanceBetweenItemsGroup = 300;
    public int maxItemsInGroup = 4;
    public PlacementValidationLogic placementValidationLogic = PlacementValidationLogic.SpheresCollection;

	private float chunksDistance;
    private float nextGroupDistance;
    /// <summary>
    /// Filled on first use from FilterActiveItemIds and set back to null by Reset.
    /// </summary>
    private string[] activeItemsIds;
    private RandomGenerator itemAttributesRnd = new RandomGenerator();

    public void Awake()
    {
        StringUtil.SortStringArray(itemsIds);
    }

    public override int GetAmountItemsToCreate(RandomGenerator rnd, TrackChunkBehavior chunkBehavior)
    {
        float length = chunkBehavior.chunk.Length();
        float originalChunksDistance = this.chunksDistance;
        this.chunksDistance += length;

	    // Example: a 170 metre chunk gives 170/80 = 2.125, which rounds to 2 items, and the next
	    // group moves 200 to 300 past the running total.
	    if (originalChunksDistance >= startingDistanceWithoutItems && originalChunksDistance >= nextGroupDistance)
	    {
	        int groupSize = Mathf.Clamp(Mathf.RoundToInt(length / averageItemSeparationMeters), 0, maxItemsInGroup);

	        if (groupSize > 0)
	        {
	            nextGroupDistance = chunksDistance + rnd.Range(minDistanceBetweenItemsGroup, maxDistanceBetweenItemsGroup);
	            return groupSize;
	        }
	    }

	    return 0;
    }

    public override bool AddItem(TrackChunkBehavior chunkBehavior, RandomGenerator rnd)
    {
        if (activeItemsIds == null)
        {
            activeItemsIds = FilterActiveItemIds(itemsIds);
        }

        if (activeItemsIds.Length == 0)
        {
            return false;
        }

        string id = activeItemsIds[rnd.Range(0, activeItemsIds.Length)];
        Item item = ItemFactory.Instance.GetPrefabItem(id);

        // When no prefab comes back for the id, the call ends before the scale is drawn.
        if (!item)
        {
            return false;
        }

        Vector3 position, normal;
        Quaternion rotation;
        // One uniform factor is used for the overlap check, the spawner offset, the recorded
        // sphere and the final scale.
        float scale = rnd.Range(minScale, maxScale);

        if (GetItemPositionOnTrack(rnd, item, scale, chunkBehavior.chunk, out position, out normal, out rotation))
        {
            Vector3 offset = item.spawnerOffset;
            Vector3 finalPosition = position + offset * scale;
            // Adds an extra turn of up to 15 degrees either way by default, around the surface
            // normal.
            Quaternion finalRotation = rotation * Quaternion.AngleAxis(rnd.Range(minRotation, maxRotation), normal);

            itemAttributesRnd.Init(rnd.randomSeed);

            Item newItem = ItemFactory.Instance.CreateItem(id, finalPosition, finalRotation, Vector3.one * scale, false, null, null,
                createNewIfPoolEmpty: createNewItemIfPoolIsEmpty,
                rndAttributes: itemAttributesRnd);

            if (newItem)
            {
                chunkBehavior.AddItem(newItem);

                if (placementValidationLogic == PlacementValidationLogic.SpheresCollection)
                {
                    // The recorded sphere sits at the final offset position, while the overlap
                    // check used the spanwerCheckOffset position.
                    sphereCollidersCollection.AddSphere(finalPosition, newItem.spanwerCheckRadius * scale);
                }

                return true;
            }
        }

        return false;
    }

    private bool GetItemPositionOnTrack(RandomGenerator rnd, Item item, float itemScale, TrackChunk chunk,
                                        out Vector3 position, out Vector3 normal, out Quaternion rotation)
    {
        float spanwerCheckRadius = item.spanwerCheckRadius;
        Vector3 spanwerCheckOffset = item.spanwerCheckOffset;
        float spawnerMinSidewallDistance = item.spawnerMinSidewallDistance;

        position = Vector3.zero;
        normal = Vector3.up;
        rotation = Quaternion.identity;

        TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(chunk.Length() * rnd.value);

        //If the minimum distance we computed is smaller than the 20% of the half width, set this distance to be the 20% of the half width
        if (spawnerMinSidewallDistance < hitInfo.waypoint.halfWidth*0.2f)
        {
            // Example: a halfWidth of 5 and a prefab margin of 0.5 raise the margin to 1, so items
            // keep at least 1 unit from each edge.
            spawnerMinSidewallDistance = hitInfo.waypoint.halfWidth*0.2f;
        }

        //If the half width is smaller than the minimum sidewall distance, exit, the item can not be spawned
        if (hitInfo.waypoint.halfWidth < spawnerMinSidewallDistance)
            return false;

        // Maps a draw v to the range -1 to 1 and scales it by the usable half width. With
        // halfWidth 5, margin 1 and v = 0.75, the displacement is 0.5 * 4 = 2 to one side.
        float displacement = ((rnd.value - .5f) * 2f) * (hitInfo.waypoint.halfWidth - spawnerMinSidewallDistance);
        hitInfo.waypoint.GetTrackPositionAndNormal(displacement, out position, out normal);

        // When both bounds are 0 the item stays on the surface; otherwise it is raised along the
        // surface normal by a random amount in that range, before the overlap check.
        if (minFloorDistance != 0 || maxFloorDistance != 0)
        {
            float floorDistance = rnd.Range(minFloorDistance, maxFloorDistance);
            position += normal * floorDistance;
        }

        if (CheckCollision(position + spanwerCheckOffset * itemScale, spanwerCheckRadius * itemScale))
        {
            return false;
        }

        // Rotation is only computed once the spot is accepted; when the check fails it stays
        // identity.
        rotation = hitInfo.waypoint.GetTrackRotation(displacement);

        return true;
    }

    public override void Reset()
    {
        chunksDistance = 0;
        nextGroupDistance = 0;
        // The collection is shared by every placer, so resetting one placer clears the spheres of
        // all of them.
        sphereCollidersCollection.Clear();

        activeItemsIds = null;
    }

    private bool CheckCollision(Vector3 position, float radius)
    {
        if (placementValidationLogic == PlacementValidationLogic.SphereCast)
        {
            return Physics.CheckSphere(position, radius, ~2048);
        }
        else
        {
            return sphereCollidersCollection.CheckSphere(position, radius);
        }
    }
    
    public override void PreInstantiateItems()
    {
        // Pre-instantiates every listed id, not only the active ones, amountToPreinstantiate times
        // each.
        for (int i = 0; i < itemsIds.Length; i++)
        {
            ItemPool.Instance.PreInstantiateItem(itemsIds[i], amountToPreinstantiate);
        }
    }

    protected virtual string[] FilterActiveItemIds(string[] itemIds)
    {
        return itemIds;
    }
}
