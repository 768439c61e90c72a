/*
 * Segment item that holds several candidate items and returns one at random. Copying deep-clones
 * each candidate through that candidate's own Clone.
 */
using System;

public class SegmentItemReferenceSelector : SegmentItemReference
{
	[DataSerializable(factory = typeof(SegmentItemReferenceFactory))]
	public SegmentItemReference[] items;

	public override void Serialize (DataSerializer dataSerializer)
	{
		base.Serialize (dataSerializer);

		dataSerializer.Serialize<SegmentItemReference> ("items", ref this.items, SegmentItemReferenceFactory.Instance);
	}

	public override ItemReference Clone ()
	{
		SegmentItemReferenceSelector newItem = new SegmentItemReferenceSelector ();
		this.CopyTo (newItem);
		return newItem;
	}

	public override void CopyTo (ItemReference newItem)
	{
		base.CopyTo (newItem);
		SegmentItemReferenceSelector newSelector = (SegmentItemReferenceSelector)newItem;
		// A null list stays null. Otherwise each element is cloned and cast back, so every element
		// must be non-null and a SegmentItemReference.
		if (this.items != null)
		{
			newSelector.items = new SegmentItemReference[this.items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				newSelector.items [i] = (SegmentItemReference)this.items [i].Clone ();
			}
		}
		else 
		{
			newSelector.items = null;
		}
	}


	public ItemReference SelectItem(RandomGenerator rnd)
	{
		if (items != null && items.Length > 0)
		{
			// Picks an index with rnd.Range over the item count; a null or empty list gives null.
			return items[rnd.Range(0, items.Length)];
		}
		return null;
	}


	public override string ToString ()
	{
		return "Selector";
	}
}
