/// <summary>
/// Lists shop-related mission kinds: buy, spend cash, max out an upgrade, consume and skip.
/// </summary>
public enum MissionShopType
{
    None,
    Buy,
    SpendCash,
    MaxOutUpgrade,
    Consume,
    Skip
}
