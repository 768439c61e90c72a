/*
 * Holds placers with pending item counts in insertion order. GetNext hands out the front placer
 * until its count runs out and then moves on, so all of one placer's items come before the next
 * placer's.
 */
using System.Collections.Generic;

public class ItemPlacerQueue
{
    private class ItemPlacerQueueEntry
    {
        public ItemPlacer itemPlacer;
        public int amount;

        public ItemPlacerQueueEntry(ItemPlacer itemPlacer, int amount)
        {
            this.itemPlacer = itemPlacer;
            this.amount = amount;
        }
    }

    private List<ItemPlacerQueueEntry> queue = new List<ItemPlacerQueueEntry>();

    public void Add(ItemPlacer itemPlacer, int amount)
    {
        // Counts of zero or below are dropped, so IsEmpty reflects only real work.
        if (amount > 0)
        {
            queue.Add(new ItemPlacerQueueEntry(itemPlacer, amount));
        }
    }

    public bool IsEmpty()
    {
        return queue.Count == 0;
    }

    public ItemPlacer GetNext()
    {
        if (queue.Count == 0)
        {
            return null;
        }

        ItemPlacer result = queue[0].itemPlacer;

        queue[0].amount--;
        if (queue[0].amount <= 0)
        {
            queue.RemoveAt(0);
        }

        return result;
    }
}
