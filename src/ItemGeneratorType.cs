/// <summary>
/// Item generator choices are simple, random, coins and cave decoration, with None at 0.
/// </summary>
public enum ItemGeneratorType
{
    None,
    Simple,
    Random,
    Coins,
    CaveDecoration
}
