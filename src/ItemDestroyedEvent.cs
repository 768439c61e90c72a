/// <summary>
/// An item destroyed by the player, with the tag it counts under.
/// </summary>
public class ItemDestroyedEvent : GameEvent
{
	public const string EVENT_ID = "itemDestroyed";

	public Item item;
	public string itemTag;

	public ItemDestroyedEvent(Item item, string itemTag) : base(EVENT_ID)
	{
		this.item = item;
		this.itemTag = itemTag;
	}
}
