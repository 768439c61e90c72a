/// <summary>
/// Offers the incentive whenever the game data's pending earnings are not zero; otherwise returns
/// -1.
/// </summary>
public class PendingEarningsEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		if (GameDataBase<GameData>.Instance.PendingEarning!=0)
			return incentive.Priority;
		return -1;
	}
}
