/// <summary>
/// The factory the SegmentItemReferenceRailPoint fields name in their DataSerializable attribute.
/// </summary>
public class SegmentItemReferenceRailPointFactory : DefaultDataSerializableFactory<SegmentItemReferenceRailPoint>
{
}
