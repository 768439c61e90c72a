/// <summary>
/// Offers the incentive once the player is at level 5 or above and has not bought the item id given
/// to the constructor; otherwise returns -1.
/// </summary>
public class DarkTunnelsEvaluator : PriorityEvaluator
{
	int itemId = -1;
	public DarkTunnelsEvaluator(int itemId)
	{
		this.itemId = itemId;
	}

	public override int Evaluate(Incentive incentive)
	{
		if (MonoBehaviorSingletonCreate<Shop>.Instance.HasPurchasedItem(itemId))
			return -1;

		if (MonoBehaviorSingleton<LevelUpManager>.Instance.CurrentLevel < 5)
			return -1;
		
		return incentive.Priority;
	}
}
