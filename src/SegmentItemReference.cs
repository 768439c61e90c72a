/*
 * Item reference tagged with the chunk number it belongs to. It adds that field to the
 * serialization, cloning and copying of ItemReference.
 */
using System;

public class SegmentItemReference : ItemReference
{
	[DataSerializable]
	public int chunkNumber;

	public override void Serialize (DataSerializer dataSerializer)
	{
		base.Serialize (dataSerializer);

		dataSerializer.Serialize ("chunkNumber", ref this.chunkNumber);
	}

	public override ItemReference Clone ()
	{
		SegmentItemReference newItem = new SegmentItemReference ();
		this.CopyTo (newItem);
		return newItem;
	}

	/// <summary>
	/// newItem must be a SegmentItemReference or a subclass of it, otherwise the cast throws
	/// InvalidCastException.
	/// </summary>
	public override void CopyTo (ItemReference newItem)
	{
		base.CopyTo (newItem);
		SegmentItemReference newSegmentItem = (SegmentItemReference)newItem;
		newSegmentItem.chunkNumber = this.chunkNumber;
	}
}
