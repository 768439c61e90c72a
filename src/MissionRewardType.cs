/// <summary>
/// Lists mission reward kinds, where Skullies is the only value besides None.
/// </summary>
public enum MissionRewardType
{
    None,
    Skullies
}
