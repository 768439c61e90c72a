/// <summary>
/// A mission's goal at one difficulty: amount to reach, and the step (progressAmount) at which its
/// progress is shown on the way; 0 shows no steps.
/// </summary>
[System.Serializable]
public class MissionAmount
{
	public int amount;
	public int progressAmount;
}
