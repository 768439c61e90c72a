/*
 * Places pre-arranged groups of items, picked at random from itemsBundles, on a track chunk.
 * GetAmountItemsToCreate spaces groups along the total distance travelled. AddItem picks a bundle
 * and calls GetBundlePosition, which subclasses override to choose a spot and reject overlaps. It
 * then checks the ground under the bundle and creates each item. Created items are stored as
 * spheres in the shared collection so later placements avoid them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemPlacerRandomBundle : ItemPlacer
{
    /// <summary>
    /// SphereCast tests overlaps against physics colliders; SpheresCollection tests against the
    /// spheres that placers record after creating items.
    /// </summary>
    public enum PlacementValidationLogic
    {
        SphereCast,
        SpheresCollection
    }

    public int averageItemSeparationMeters = 80;
    public float maxFloorAngleTolerance = 10.0f;
    public float minScale = 1.0f;
    public float maxScale = 1.0f;
    public float minRotation = 0.0f;
    public float maxRotation = 0.0f;

    public float startingDistanceWithoutItems = 200;
    public float minDistanceBetweenItemsGroup = 200;
    public float maxDistanceBetweenItemsGroup = 300;
    public int maxItemsInGroup = 4;
    public PlacementValidationLogic placementValidationLogic = PlacementValidationLogic.SpheresCollection;

    public bool createNewItemIfPoolIsEmpty = true;

    public ItemsBundle[] itemsBundles;

	private float chunksDistance;
    /// <summary>
    /// The chunksDistance value the next group must reach; it is set a random 200 to 300 (by
    /// default) past the end of the chunk that got the last group.
    /// </summary>
    private float nextGroupDistance;
    private ItemsBundle[] activeItemsBundles;
    /// <summary>
    /// Buffers the spheres of one bundle's items so they reach the shared collection only after
    /// every item in the bundle has been checked.
    /// </summary>
    private List<ItemPlacerSpheresCollection.Sphere> spheresToAdd = new List<ItemPlacerSpheresCollection.Sphere>();
    private RandomGenerator itemAttributesRnd = new RandomGenerator();

    public void Awake()
    {
        // Sorting gives a name order that does not depend on how the array was filled, so an index
        // drawn from rnd picks the same bundle for the same random sequence.
        Array.Sort(itemsBundles, ItemsBundleComparer);
    }

    private static int ItemsBundleComparer(ItemsBundle b1, ItemsBundle b2)
    {
        return string.Compare(b1.gameObject.name, b2.gameObject.name, StringComparison.InvariantCultureIgnoreCase);
    }

    public override int GetAmountItemsToCreate(RandomGenerator rnd, TrackChunkBehavior chunkBehavior)
    {
        float length = chunkBehavior.chunk.Length();
        float originalChunksDistance = this.chunksDistance;
        this.chunksDistance += length;

        // Example with the defaults and 250 metre chunks. On the first call the earlier distance
        // of 0 is below 200, so the call returns 0 and the total becomes 250. On the second call
        // 250 passes both checks, and 250/80 = 3.125 rounds to 3 items. nextGroupDistance then
        // becomes 500 plus 200 to 300, so at least the third chunk gets nothing.
        if (originalChunksDistance >= startingDistanceWithoutItems && originalChunksDistance >= nextGroupDistance)
        {
            int groupSize = Mathf.Clamp(Mathf.RoundToInt(length / averageItemSeparationMeters), 0, maxItemsInGroup);

            // A chunk shorter than half the separation rounds to 0 (30/80 = 0.375) and leaves
            // nextGroupDistance unchanged, so the next chunk is tried again.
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
        if (activeItemsBundles == null)
        {
            activeItemsBundles = FilterActiveBundles(itemsBundles);
        }

        if (activeItemsBundles.Length == 0)
        {
            return false;
        }

        ItemsBundle bundle = activeItemsBundles[rnd.Range(0, activeItemsBundles.Length)];
        return AddItem(chunkBehavior, bundle, rnd);
    }

    private bool AddItem(TrackChunkBehavior chunkBehavior, ItemsBundle bundle, RandomGenerator rnd)
    {
        Vector3 position;
        Vector3 normal;
        Quaternion rotation;

        // GetBundlePosition does the bundle-level overlap check; when it fails, no item of the
        // bundle is created.
        if (GetBundlePosition(rnd, bundle, chunkBehavior.chunk, out position, out normal, out rotation))
        {
            // Clear the spheres previously added (some placement logic could fail after adding some items of the bundle)
            spheresToAdd.Clear();

            // Calculate position, rotation and scale of the bundle
            Vector3 bundleCenter = position;
            Quaternion bundleRotation = rotation * Quaternion.AngleAxis(rnd.Range(minRotation, maxRotation), normal);
            float bundleScale = rnd.Range(minScale, maxScale);

            // Check if there is something below the bundle
            bool canSpawnBundle = true;
            for (int i = 0; i < bundle.checkPointsBelowFloor.Length; ++i)
            {
                Vector3 point = bundleRotation * bundle.checkPointsBelowFloor[i] + bundleCenter;
                RaycastHit hit;

                // A hit on layer mask 2048 within 100 units below any check point rejects the
                // whole bundle before any item is created.
                if (Physics.Raycast(point, Vector3.down, out hit, 100f, 2048))
                {
                    canSpawnBundle = false;
                    break;
                }
            }

            if (!canSpawnBundle)
            {
                return false;
            }

            // Initialize the random number generator for the attributes of the item
            itemAttributesRnd.Init(rnd.randomSeed);

            // Create items of the bundle
            for (int i = 0; i < bundle.items.Length; ++i)
            {
                ItemBundleReferenceData item = bundle.items[i];

                string id = item.itemId;
                Vector3 itemPosition = bundleRotation * item.position + bundleCenter;
                Quaternion itemRotation = bundleRotation * item.rotation;
                Vector3 itemScale = bundleScale * item.scale;

                // Snap to the floor if necessary
                if (item.snapToFloor)
                {
                    TrackChunkHitInfo hitInfo = chunkBehavior.chunk.CalculateHitInfo(itemPosition);
                    itemPosition = hitInfo.hitPoint;
                }

                // Check if the new item will overlap with other items
                Item prefabItem = ItemFactory.Instance.GetPrefabItem(id);
                // An overlapping item is skipped, not the whole bundle; the check offset and
                // radius grow with the largest scale component. The bundle's own spheres are still
                // only buffered, so its items are never tested against each other here.
                if (CheckCollision(itemPosition + prefabItem.spanwerCheckOffset * MathUtils.GetMaxComponent(itemScale), prefabItem.spanwerCheckRadius * MathUtils.GetMaxComponent(itemScale)))
                {
                    continue;
                }

                Item newItem = ItemFactory.Instance.CreateItem(id, itemPosition, itemRotation, itemScale, false, null, null, createNewIfPoolEmpty: createNewItemIfPoolIsEmpty, rndAttributes: itemAttributesRnd);
                if (newItem)
                {
                    chunkBehavior.AddItem(newItem);

                    if (placementValidationLogic == PlacementValidationLogic.SpheresCollection)
                    {
                        spheresToAdd.Add(new ItemPlacerSpheresCollection.Sphere(itemPosition, newItem.spanwerCheckRadius * MathUtils.GetMaxComponent(itemScale)));
                    }
                }
            }

            // In SphereCast mode the buffer stays empty after the Clear above, so this adds
            // nothing.
            for (int i = 0; i < spheresToAdd.Count; i++)
            {
                sphereCollidersCollection.AddSphere(spheresToAdd[i].position, spheresToAdd[i].radius);
            }

            if (placementValidationLogic == PlacementValidationLogic.SpheresCollection)
            {
                // The sphere at the bundle centre lets later GetBundlePosition checks see this
                // bundle even when every item was skipped.
                sphereCollidersCollection.AddSphere(bundleCenter, bundle.spanwerCheckRadius);
            }
        }
        else
        {
            return false;
        }

        // true only means a spot was found with nothing below it; the bundle may have created no
        // items.
        return true;
    }

    protected virtual bool GetBundlePosition(RandomGenerator rnd, ItemsBundle bundle, TrackChunk chunk,
                                             out Vector3 position, out Vector3 normal, out Quaternion rotation)
    {
        position = Vector3.zero;
        normal = Vector3.up;
        rotation = Quaternion.identity;

        return false;
    }

    public override void Reset()
    {
        chunksDistance = 0;
        nextGroupDistance = 0;
        // Clears the static collection shared with every other placer, not only this placer's
        // spheres.
        sphereCollidersCollection.Clear();

        // Makes FilterActiveBundles run again on the next AddItem, so a change of game mode takes
        // effect.
        activeItemsBundles = null;
    }

    protected bool CheckCollision(Vector3 position, float radius)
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

    protected virtual ItemsBundle[] FilterActiveBundles(ItemsBundle[] bundles)
    {
        return bundles;
    }
}
