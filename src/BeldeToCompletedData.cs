/// <summary>
/// Record of one completed challenge: its id, its end time in DateUtil's int form, and a removal
/// flag.
/// </summary>
public class BeldeToCompletedData
{
	public int ChallengeId;

	public int EndDate;

	public bool Removed;
}
