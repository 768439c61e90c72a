/// <summary>
/// A single-member enum of statistics services, where FLURRY has the value 0.
/// </summary>
public enum StatsServiceType
{
    FLURRY
}
