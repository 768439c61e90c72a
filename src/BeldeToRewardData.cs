/*
 * This classes are used exclusively to wrap around BeldeToData, to make it suitable for the
 * JSON transfer format. These classes must be dealt with care.
 */

public class BeldeToRewardData
{
    public BeldeToRewardType RewardType;        // DB: RewardType: DEFAULT(0)
    public string RewardItemId;                 // DB: RewardItemId: DEFAULT('')
    public int RewardItemCount;                 // DB: RewardItemCount: DEFAULT(0)

    public BeldeToRewardData()
    {
    }
}
