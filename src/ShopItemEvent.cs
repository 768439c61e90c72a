/// <summary>
/// Event that carries a shop item. Its name comes from the caller, typically ITEM_BOUGHT or
/// ITEM_CONSUMED, and is passed to the base constructor.
/// </summary>
public class ShopItemEvent : GameEvent
{
	public const string ITEM_BOUGHT = "shopitembought";
	
	public const string ITEM_CONSUMED = "shopitemconsumed";
	
	public ItemInfo shopItem;
	
	public ShopItemEvent(string name, ItemInfo shopItem) : base(name)
	{
		this.shopItem = shopItem;
	}
}
