/// <summary>
/// Lists segment kinds, where Sequence is the only value besides None.
/// </summary>
public enum SegmentType
{
    None,
    Sequence
}
