/*
 * Counts how many references to each item id the segment item sets contain. SegmentItemsStats
 * holds per-id totals; other sets or stats can be added to it, or merged in by keeping the higher
 * count per id. SegmentsStats uses it to record, for each sequence, the largest count any one
 * random set plus the universal set can place. It accumulates this across every segment passed to
 * UpdateStats.
 */
using UnityEngine;
using System.Collections.Generic;

public class SegmentItemStats {
    public string itemId = null;
    public int amount = 0;

    public SegmentItemStats() { }

    public SegmentItemStats Clone() {
        return new SegmentItemStats() { itemId = itemId, amount = amount };
    }
}

public class SegmentItemsStats {
    public Dictionary<string, SegmentItemStats> itemStats = new Dictionary<string, SegmentItemStats>();

    public SegmentItemsStats() { }

    public SegmentItemsStats Clone() {
        var result = new SegmentItemsStats();
        foreach (var pair in itemStats) {
            result.itemStats.Add(pair.Key, pair.Value.Clone());
        }
        return result;
    }

    /// <summary>
    /// A plain reference counts once. A selector counts each of its options once, so a selector
    /// listing three items adds 1 to each of three ids.
    /// </summary>
    public SegmentItemsStats Add(SegmentItemsSet itemSet) {
        if (itemSet == null) {
            return this;
        }
        for (var j = 0; j < itemSet.items.Length; j++) {
            var item = itemSet.items[j];
            if (item is SegmentItemReferenceSelector) {
                var selector = item as SegmentItemReferenceSelector;
                for (var i = 0; i < selector.items.Length; ++i) {
                    Add(selector.items[i].itemId, 1);
                }
            } else {
                Add(item.itemId, 1);
            }
        }
        return this;
    }

    public SegmentItemsStats Add(SegmentItemsStats statsToAdd) {
        if (statsToAdd == null) {
            return this;
        }
        foreach (var pair in statsToAdd.itemStats) {
            Add(pair.Value.itemId, pair.Value.amount);
        }
        return this;
    }

    /// <summary>
    /// Null or empty ids are ignored, and a new id starts at 0 before amount is added. Every Add
    /// returns this so calls can be chained.
    /// </summary>
    public SegmentItemsStats Add(string itemId, int amount) {
        if (string.IsNullOrEmpty(itemId)) {
            return this;
        }
        var itemStat = default(SegmentItemStats);
        if (!itemStats.TryGetValue(itemId, out itemStat)){
            itemStat = new SegmentItemStats();
            itemStat.itemId = itemId;
            itemStats.Add(itemId, itemStat);
        }
        itemStat.amount += amount;

        return this;
    }

    /// <summary>
    /// Keeps the larger amount per id. Ids found only in statsToCompare are cloned in, so later
    /// changes to that object do not reach this one. For example, {a:2,b:1} merged with {a:1,c:3}
    /// gives {a:2,b:1,c:3}.
    /// </summary>
    public SegmentItemsStats KeepHigher(SegmentItemsStats statsToCompare) {
        if (statsToCompare == null) {
            return this;
        }
        foreach (var pair in statsToCompare.itemStats) {
            var itemStat = default(SegmentItemStats);
            if (itemStats.TryGetValue(pair.Key, out itemStat)) {
                itemStat.amount = Mathf.Max(pair.Value.amount, itemStat.amount);
            } else {
                itemStats.Add(pair.Key, pair.Value.Clone());
            }
        }
        return this;
    }

    public void Clear() {
        itemStats.Clear();
    }
}

public class SegmentsStats {
    public SegmentItemsStats allStats = new SegmentItemsStats();
    /// <summary>
    /// Scratch stats reused on every update and cleared before each use.
    /// </summary>
    private SegmentItemsStats universalItemSetStats = new SegmentItemsStats();
    private SegmentItemsStats itemSetStats = new SegmentItemsStats();

    public SegmentsStats() { }

    public void UpdateStats(Segment segment) {
        if (segment is SegmentSequence) {
            UpdateStats(segment as SegmentSequence);
        }
    }

    /// <summary>
    /// Each random set is combined with the universal set, matching what GetNextChunk adds, and
    /// allStats keeps the highest count per id. A sequence with zero item sets adds nothing, not
    /// even its universal items.
    /// </summary>
    private void UpdateStats(SegmentSequence segmentSequence) {
        universalItemSetStats.Clear();
        universalItemSetStats.Add(segmentSequence.universalItemSet);
        for (var i = 0; i < segmentSequence.itemsSets.Length; ++i) {
            itemSetStats.Clear();
            itemSetStats.Add(segmentSequence.itemsSets[i]);
            itemSetStats.Add(universalItemSetStats);
            allStats.KeepHigher(itemSetStats);
        }
    }

    public void LogStats() {
        foreach (var id in allStats.itemStats) {
            Debug.Log(string.Format("ItemId: {0} Used: {1}", id.Value.itemId, id.Value.amount));
        }
    }
}
