/*
 * Runs in edit mode and exposes its Segment to the data serialization base class as the
 * serializable object, created through the SegmentFactory singleton.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SegmentGeneratorEditorBehavior : DataSerializableBehavior
{
	public int testRandomSeed = 0;
	public Segment segmentGenerator;

	[HideInInspector]
	public float probability;
	
	public override IDataSerializable GetDataSerializable()
	{
		return segmentGenerator;
	}
	
	public override void SetDataSerializable(IDataSerializable dataSerializable)
	{
		// The cast throws InvalidCastException if the data is anything other than a Segment.
		segmentGenerator = (Segment)dataSerializable;
	}

	public override IDataSerializableFactory GetFactory()
	{
		return SegmentFactory.Instance;
	}
}
