/*
 * Builds a per-chunk work queue from the configured placers, then places items one at a time from
 * it. GetAmountItemsToCreate asks each placer that accepts the chunk for a count, AddItem takes
 * one queued entry per call, and Reset passes on to every placer.
 */
using UnityEngine;

public class ItemPlacerManager : MonoBehaviorSingleton<ItemPlacerManager>
{
    public ItemPlacer[] itemPlacers;
    
    public ItemPlacerQueue GetAmountItemsToCreate(RandomGenerator rnd, TrackChunkBehavior chunkBehavior)
    {
        ItemPlacerQueue fillerQueue = new ItemPlacerQueue();

        // Tutorial, introduction and floorless chunks get an empty queue, so AddItem on that queue
        // returns false at once.
        if (TrackManager.Instance.TutorialActive || IntroductionManager.Instance.IsIntroductionActive())
        {
            return fillerQueue;
        }

        if (!chunkBehavior.chunk.trackMeshGenerator.hasFloor)
        {
            return fillerQueue;
        }

        for (int i = 0; i < itemPlacers.Length; i++)
        {
            if (itemPlacers[i].ShouldAddItems(chunkBehavior))
            {
                fillerQueue.Add(itemPlacers[i], itemPlacers[i].GetAmountItemsToCreate(rnd, chunkBehavior));
            }
        }

        return fillerQueue;
    }

    public bool AddItem(TrackChunkBehavior chunkBehavior, RandomGenerator rnd, ItemPlacerQueue queue)
    {
        ItemPlacer next = queue.GetNext();

        if (next != null)
        {
            return next.AddItem(chunkBehavior, rnd);
        }

        return false;
    }

    public void Reset()
    {
        for (int i = 0; i < itemPlacers.Length; i++)
        {
            itemPlacers[i].Reset();
        }
    }
}
