/// <summary>
/// Where a chunk came from: its segment, its place in it, the flip and the items set chosen.
/// </summary>
public struct TrackChunkDebugInfo
{
    public string segmentId;
    public int chunkNumber;
    public bool flipped;
    public int itemSetNumber;
}
