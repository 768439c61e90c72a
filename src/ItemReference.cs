using UnityEngine;

/// <summary>
/// An item placed on a chunk: its id, where along the track (normalized distance) and how far off
/// the track centre, its rotation relative to the track, scale and saved parameters.
/// </summary>
public class ItemReference : IDataSerializable
{
	[DataSerializable]
	public string itemId;
	[DataSerializable]
	public float trackDistance;
	[DataSerializable]
	public Vector3 positionOffset;
	[DataSerializable]
	public Quaternion trackRotation = Quaternion.identity;
	[DataSerializable]
	public Vector3 scale = Vector3.one;
	[DataSerializable]
	public bool disableColliders;
	/// <summary>
	/// Base64 of the item's own serialized settings, read over its defaults.
	/// </summary>
	[DataSerializable]
	public string parameters;
	[DataSerializable(factory = typeof(DefaultDataSerializableFactory<ItemReferenceEditableTransform>))]
	public ItemReferenceEditableTransform[] editableTransforms;

	public virtual void Serialize (DataSerializer dataSerializer)
	{
		dataSerializer.Serialize ("itemId", ref this.itemId);
		dataSerializer.Serialize ("trackDistance", ref this.trackDistance);
		dataSerializer.Serialize ("positionOffset", ref this.positionOffset);
		dataSerializer.Serialize ("trackRotation", ref this.trackRotation);
		dataSerializer.Serialize ("scale", ref this.scale);
		dataSerializer.Serialize ("disableColliders", ref this.disableColliders);
		dataSerializer.Serialize ("parameters", ref this.parameters);
		dataSerializer.Serialize ("editableTransforms", ref this.editableTransforms, DefaultDataSerializableFactory<ItemReferenceEditableTransform>.Instance);
	}

	public virtual ItemReference Clone ()
	{
		ItemReference newItem = new ItemReference ();
		this.CopyTo (newItem);
		return newItem;
	}

	public virtual void CopyTo (ItemReference newItem)
	{
		newItem.itemId = this.itemId;
		newItem.trackDistance = this.trackDistance;
		newItem.positionOffset = this.positionOffset;
		newItem.trackRotation = this.trackRotation;
		newItem.scale = this.scale;
		newItem.disableColliders = this.disableColliders;
		newItem.parameters = this.parameters;
		newItem.editableTransforms = this.editableTransforms;
	}
}
