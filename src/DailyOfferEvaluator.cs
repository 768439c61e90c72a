/// <summary>
/// Evaluate returns -1 for every incentive and never its priority.
/// </summary>
public class DailyOfferEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		return -1;
	}
}
