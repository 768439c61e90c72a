using UnityEngine;

/// <summary>
/// Saved local placement of one named child of an item, applied when the item is created.
/// </summary>
public class ItemReferenceEditableTransform : IDataSerializable
{
	[DataSerializable]
	public string name;
	[DataSerializable]
	public Vector3 localPosition;
	[DataSerializable]
	public Quaternion localRotation = Quaternion.identity;
	[DataSerializable]
	public Vector3 localScale = Vector3.one;

	public void Serialize (DataSerializer dataSerializer)
	{
		dataSerializer.Serialize ("name", ref this.name);
		dataSerializer.Serialize ("localPosition", ref this.localPosition);
		dataSerializer.Serialize ("localRotation", ref this.localRotation);
		dataSerializer.Serialize ("localScale", ref this.localScale);
	}
}
