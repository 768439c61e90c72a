/// <summary>
/// An item picked up by the player, with the tag it counts under ("Currency", "Skill"...).
/// </summary>
public class ItemCollectedEvent : GameEvent
{
	public const string EVENT_ID = "itemCollected";

	public Item item;
	public string itemTag;

	public ItemCollectedEvent(Item item, string itemTag) : base(EVENT_ID)
	{
		this.item = item;
		this.itemTag = itemTag;
	}
}
