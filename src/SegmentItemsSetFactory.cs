/// <summary>
/// The factory the SegmentItemsSet fields name in their DataSerializable attribute.
/// </summary>
public class SegmentItemsSetFactory : DefaultDataSerializableFactory<SegmentItemsSet>
{
}
