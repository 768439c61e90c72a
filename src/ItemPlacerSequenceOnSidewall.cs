/*
 * Lines both sidewalls of each chunk with items at fixed spacing, cycling through itemIdsSequence.
 * Each distance step takes two AddItem calls, left then right, both with the same id; the step
 * moves on after the right side. Positions come from a downward raycast beside each track edge. A
 * new chunk restarts distance and side, but the place in the sequence carries on.
 */
using UnityEngine;

public class ItemPlacerSequenceOnSidewall : ItemPlacer
{
    public string[] itemIdsSequence;
    public float separationsBetweenItems = 20;
    public float minRotation;
    public float maxRotation;
    public float minScale = 1.0f;
    public float maxScale = 1.0f;
    public float sidewallDistance = 1;

    /// <summary>
    /// Spots the first call for a new chunk so that nextItemDistance and the side start again.
    /// </summary>
    private TrackChunkBehavior lastChunk;
    private float nextItemDistance;

    private int sequenceCounter;
    private int sideCounter;

    public void Awake()
    {

    }

    public override int GetAmountItemsToCreate(RandomGenerator rnd, TrackChunkBehavior chunkBehavior)
    {
        float length = chunkBehavior.chunk.Length();

        // Two calls per step: a 50 metre chunk with 20 metre spacing gives ceil(2.5) = 3 steps, so
        // 6 calls at distances 0, 20 and 40.
        return Mathf.CeilToInt(length / separationsBetweenItems) * 2;
    }

    public override bool AddItem(TrackChunkBehavior chunkBehavior, RandomGenerator rnd)
    {
        if (itemIdsSequence.Length == 0)
        {
            return false;
        }

        if (chunkBehavior != lastChunk)
        {
            nextItemDistance = 0;
            sideCounter = 0;
            lastChunk = chunkBehavior;
        }

        string id = itemIdsSequence[sequenceCounter%itemIdsSequence.Length];
        Item item = ItemFactory.Instance.GetPrefabItem(id);

        Vector3 position, normal;
        Quaternion rotation;

        if (GetItemPositionOnTrack(rnd, item, chunkBehavior.chunk, out position, out normal, out rotation))
        {
            Vector3 offset = item.spawnerOffset;
            Vector3 finalPosition = position + offset;
            Quaternion finalRotation = rotation * Quaternion.AngleAxis(rnd.Range(minRotation, maxRotation), normal);
            Vector3 finalScale = Vector3.one * rnd.Range(minScale, maxScale);

            // Always creates a new item when the pool is empty, whatever the fields say.
            Item newItem = ItemFactory.Instance.CreateItem(id, finalPosition, finalRotation, finalScale, true, null, null, createNewIfPoolEmpty: true, rndAttributes: null);
            if (newItem)
            {
                chunkBehavior.AddItem(newItem);
            }
        }

        // The counters move on even when no floor was hit, so a failed spot leaves a gap instead
        // of shifting later items, and AddItem still returns true.
        if (sideCounter == 0)
        {
            sideCounter = 1;
        }
        else
        {
            sequenceCounter++;
            sideCounter = 0;
            nextItemDistance += separationsBetweenItems;
        }

        return true;
    }

    private bool GetItemPositionOnTrack(RandomGenerator rnd, Item item, TrackChunk chunk, out Vector3 position, out Vector3 normal, out Quaternion rotation)
    {
        position = Vector3.zero;
        normal = Vector3.up;
        rotation = Quaternion.identity;

        TrackChunkHitInfo hitInfo = chunk.CalculateHitInfo(nextItemDistance);

        Vector3 basePos;
        if (sideCounter == 0)
        {
            // Base points sit sidewallDistance past each edge along the waypoint tangent,
            // subtracted on the left and added on the right.
            basePos = hitInfo.waypoint.positionLeft - hitInfo.waypoint.tangent * sidewallDistance;
        }
        else
        {
            basePos = hitInfo.waypoint.positionRight + hitInfo.waypoint.tangent * sidewallDistance;
        }

        RaycastHit floorHit;
        // Casts from 50 units above the base point down 100 units against layer mask 2048; the hit
        // gives both position and normal.
        if (Physics.Raycast(basePos + Vector3.up * 50, Vector3.down, out floorHit, 100, 2048))
        {
            position = floorHit.point;
            normal = floorHit.normal;
            rotation = Quaternion.LookRotation(hitInfo.waypoint.forward, normal);

            return true;
        }

        return false;
    }

    public override void Reset()
    {
        sequenceCounter = 0;
        sideCounter = 0;
        lastChunk = null;
    }
    
    public override void PreInstantiateItems()
    {
        for (int i = 0; i < itemIdsSequence.Length; i++)
        {
            // Makes enough copies of each id to cover the visible distance: for example, 600
            // visible, 20 spacing and 3 ids give ceil(600 / 60) = 10 each.
            ItemPool.Instance.PreInstantiateItem(itemIdsSequence[i], Mathf.CeilToInt(TrackManager.Instance.MaxVisibleTrackDistance / (separationsBetweenItems * itemIdsSequence.Length)));
        }
    }
}
