/*
 * Base class for placers that ItemPlacerManager asks about each track chunk. ShouldAddItems
 * decides whether a chunk is used, GetAmountItemsToCreate sets how many items to place, and
 * AddItem places one item per call. The defaults accept every chunk but place nothing.
 */
using UnityEngine;

public class ItemPlacer : MonoBehaviour
{
    /// <summary>
    /// Static, so one collection is shared by every placer subclass, and a Reset of either random
    /// placer clears it for all of them.
    /// </summary>
    protected static ItemPlacerSpheresCollection sphereCollidersCollection = new ItemPlacerSpheresCollection(50);

    public virtual bool ShouldAddItems(TrackChunkBehavior chunkBehavior)
    {
        return true;
    }

    public virtual int GetAmountItemsToCreate(RandomGenerator rnd, TrackChunkBehavior chunkBehavior)
    {
        return 0;
    }

    public virtual void Reset()
    {
    }

    public virtual bool AddItem(TrackChunkBehavior chunkBehavior, RandomGenerator rnd)
    {
        return false;
    }
    
    public virtual void PreInstantiateItems()
    {
    }
}
