/*
 * Segment item whose rail is a list of path points plus a spline step count. Both are serialized
 * and copied on top of SegmentItemReference.
 */
using System;

public class SegmentItemReferenceRail : SegmentItemReference
{
	[DataSerializable(factory = typeof(SegmentItemReferenceRailPointFactory))]
	public SegmentItemReferenceRailPoint[] path;
	[DataSerializable]
	public int splineStepCount = 20;

	public override void Serialize (DataSerializer dataSerializer)
	{
		base.Serialize (dataSerializer);

		dataSerializer.Serialize<SegmentItemReferenceRailPoint>("path", ref this.path, DefaultDataSerializableFactory<SegmentItemReferenceRailPoint>.Instance);
		dataSerializer.Serialize("splineStepCount", ref this.splineStepCount);
	}

	public override ItemReference Clone ()
	{
		SegmentItemReferenceRail newItem = new SegmentItemReferenceRail();
		this.CopyTo(newItem);
		return newItem;
	}

	public override void CopyTo (ItemReference newItem)
	{
		base.CopyTo (newItem);
		SegmentItemReferenceRail newSegmentItem = (SegmentItemReferenceRail)newItem;
		// Array.Clone is shallow: the new array holds the same point objects, so editing a point's
		// position affects both copies.
		newSegmentItem.path = (SegmentItemReferenceRailPoint[])this.path.Clone();
		newSegmentItem.splineStepCount = this.splineStepCount;
	}
}
