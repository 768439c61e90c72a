/// <summary>
/// An item the player passed close by without touching it, with the tag it counts under.
/// </summary>
public class NearMissEvent : GameEvent
{
	public const string EVENT_ID = "nearMissEvent";

	public Item item;
	public string itemTag;

	public NearMissEvent(Item item, string itemTag) : base(EVENT_ID)
	{
		this.item = item;
		this.itemTag = itemTag;
	}
}
