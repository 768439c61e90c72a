/// <summary>
/// Lists kinds of segment item reference: Default at 0, then Rail and Selector.
/// </summary>
public enum SegmentItemReferenceType
{
    Default,
    Rail,
    Selector
}
