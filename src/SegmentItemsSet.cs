/*
 * A serializable set of segment items, with a cache built on demand that groups them by chunk
 * number.
 */
using System.Collections.Generic;

public class SegmentItemsSet : IDataSerializable
{
	[DataSerializable(factory = typeof(SegmentItemReferenceFactory))]
	public SegmentItemReference[] items;
	/// <summary>
	/// Filled one chunk at a time and never rebuilt, so changes to items made after a chunk is
	/// first requested are not seen for that chunk.
	/// </summary>
	private Dictionary<int, ItemReference[]> itemsByChunkNumber;

	private static List<ItemReference> tempItems = new List<ItemReference>();

	public virtual void Serialize (DataSerializer dataSerializer)
	{
		dataSerializer.Serialize ("items", ref this.items, SegmentItemReferenceFactory.Instance);
	}

	public ItemReference [] GetItemsForChunk (int chunkNumber)
	{
		if(itemsByChunkNumber == null)
		{
			itemsByChunkNumber = new Dictionary<int, ItemReference[]>();
		}
		if(!itemsByChunkNumber.ContainsKey(chunkNumber))
		{
			// Scans from the end, so the cached array lists matching items in reverse order. The
			// shared static list is cleared after copying, and a chunk with no items caches an
			// empty array.
			for ( int i = items.Length - 1; i >= 0; i--)
			{
				if ( items[i].chunkNumber == chunkNumber)
				{
					tempItems.Add( items[i]);
				}
			}
			itemsByChunkNumber[chunkNumber] = tempItems.ToArray();
			tempItems.Clear();
		}
		return itemsByChunkNumber[chunkNumber];
	}
}
