/// <summary>
/// Lists item categories, numbered from 0 for None up to 17 for Nitro.
/// </summary>
public enum ItemType
{
    None,
    Coin,
    Trap,
    Special,
    Warp,
    Portal,
    Life,
    Shield,
    MysteryBox,
    Buck,
    Platform,
    Fuel,
    Treasure,
    Fruit,
    Cake,
    Chicken,
    Breakable,
    Nitro
}
