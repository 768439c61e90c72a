/// <summary>
/// Evaluate returns -1 for every incentive. The stored session, day and retry counts default to 5,
/// 1 and 1.
/// </summary>
public class RateUsEvaluator : PriorityEvaluator
{
	
	int SessionsCount = 5;
	int DaysCount = 1;
	int RetryInDays = 1;
	
	public RateUsEvaluator(){}

	public RateUsEvaluator(int sessionsCount, int daysCount, int retryInDays)
	{
		SessionsCount = sessionsCount;
		DaysCount = daysCount;
		RetryInDays = retryInDays;
	}

	public override int Evaluate(Incentive incentive)
	{
		return -1;
	}
}
