/*
 * One serializable rail path position, stored under the key "position".
 */
using UnityEngine;

public class SegmentItemReferenceRailPoint : IDataSerializable
{
	[DataSerializable]
	public Vector3 position;

	public void Serialize (DataSerializer dataSerializer)
	{
		dataSerializer.Serialize ("position", ref this.position);
	}
}
