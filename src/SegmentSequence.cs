/*
 * Segment that replays a fixed list of track chunks in order. Each chunk is cloned and given items
 * from a universal item set plus one item set picked at random per Init. Init must run before
 * GetNextChunk: OnInit resets the counters, picks the item set and decides whether every chunk of
 * this run is mirrored. Callers check HasNextChunk before each GetNextChunk, which indexes chunks
 * directly.
 */
using UnityEngine;

public class SegmentSequence : Segment {

    #region serializable fields
    [DataSerializable(factory = typeof(TrackChunkFactory))]
    public TrackChunk[] chunks;

    [DataSerializable(factory = typeof(SegmentItemsSetFactory))]
    public SegmentItemsSet[] itemsSets;

    [DataSerializable(factory = typeof(SegmentItemsSetFactory))]
    public SegmentItemsSet universalItemSet;

    [DataSerializable]
    public bool flippable = false;
    #endregion

    /// <summary>
    /// chunkOffset indexes the chunks array, and chunkNumber is the index passed to item sets and
    /// debug info. Both start at 0 and advance by one per GetNextChunk.
    /// </summary>
    private int chunkOffset = 0;
    private int chunkNumber = 0;
    private SegmentItemsSet currentItemsSet = null;
    private int currentItemSetNumber = 0;
    private bool currentFlip = false;

    [DataSerializable]
    public bool allowRemoveTraps = true;
   
    public SegmentSequence() : base(SegmentType.Sequence) { }
        
    public override void Serialize(DataSerializer dataSerializer) {
        base.Serialize(dataSerializer);
        dataSerializer.Serialize("chunks", ref chunks, DefaultDataSerializableFactory<TrackChunk>.Instance);
        dataSerializer.Serialize("itemsSets", ref itemsSets, DefaultDataSerializableFactory<SegmentItemsSet>.Instance);
        dataSerializer.Serialize("universalItemSet", ref universalItemSet, DefaultDataSerializableFactory<SegmentItemsSet>.Instance);
        dataSerializer.Serialize("flippable", ref flippable);
        dataSerializer.Serialize("allowRemoveTraps", ref allowRemoveTraps);
    }

    public override bool HasNextChunk() {
        return (chunks != null && chunkOffset < chunks.Length);
    }

    private SegmentItemsSet SelectItemSet() {
        if (itemsSets != null && itemsSets.Length > 0) {
            currentItemSetNumber = rnd.Range(0, itemsSets.Length);
            return itemsSets[currentItemSetNumber];
        }
        // With no item sets, a null result makes GetNextChunk skip per-set items.
        return null;
    }

    private bool SelectFlip() {
        bool result = false;
        if (Application.isEditor && !Application.isPlaying) {
            return false; // same track in editor
        }
        // Only a flippable segment can flip, and then only when the random value exceeds 0.5.
        if (rnd.value > 0.5f) {
            result = flippable;
        }
        return result;
    }

    override protected void OnInit() {
        chunkOffset = 0;
        chunkNumber = 0;
        currentItemsSet = SelectItemSet();
        currentFlip = SelectFlip();
    }

    public override TrackChunk GetNextChunk() {
        // Items and flipping are applied to the result of CloneConfiguration, not to the element
        // stored in chunks.
        var chunk = chunks[chunkOffset].CloneConfiguration();
        chunkOffset++;
        chunk.allowRemoveTraps = allowRemoveTraps;

        // Universal items are added first, then the selected set's items, both looked up by the
        // same chunk index.
        if (universalItemSet != null) {
            var items = universalItemSet.GetItemsForChunk(chunkNumber);
            chunk.AddItems(items);
        }

        if (currentItemsSet != null) {
            var items = currentItemsSet.GetItemsForChunk(chunkNumber);
            chunk.AddItems(items);
        }

        // Flip runs after all items have been added.
        if (currentFlip) {
            chunk.Flip();
        }

        chunk.debugInfo.chunkNumber = chunkNumber;
        chunk.debugInfo.flipped = currentFlip;
        chunk.debugInfo.itemSetNumber = currentItemSetNumber;

        chunkNumber++;

        return chunk;
    }

    /// <summary>
    /// Builds a one-chunk sequence that is not flippable, with no random item sets and an empty
    /// universal set, and that does not allow traps to be removed.
    /// </summary>
    public static SegmentSequence GenerateStraightSegment(float len, TrackChunk chunkCopyLookFrom = null) {
        var result = new SegmentSequence();
        var chunk = TrackChunk.GetStraightChunk(len, chunkCopyLookFrom);
        result.chunks = new TrackChunk[] { chunk };
        result.itemsSets = new SegmentItemsSet[0];
        result.universalItemSet = new SegmentItemsSet();
        result.universalItemSet.items = new SegmentItemReference[0];
        result.flippable = false;
        result.allowRemoveTraps = false;
        return result;
    }
}
