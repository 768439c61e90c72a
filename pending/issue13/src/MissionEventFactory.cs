/// <summary>
/// Sends the counted mission events and the shop's events through GameEventDispatcher.
/// </summary>
public static class MissionEventFactory
{
	public static void DispatchMissionEvent(string name, int amount)
	{
		GameEventDispatcher.Dispatch(null, new MissionEvent(name, amount));
	}

	public static void DispatchShopItemEvent(string name, ItemInfo item)
	{
		GameEventDispatcher.Dispatch(null, new ShopItemEvent(name, item));
	}
}
