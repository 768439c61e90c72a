/// <summary>
/// Mission icon identifiers are numbered from None at 0 to Sun at 43. ENUM_SIZE comes out as 44,
/// the count of entries before it, so any new icon must go above ENUM_SIZE to keep that count
/// right.
/// </summary>
public enum MissionIconType
{
    None,
    Adrenaline,
    Air,
    Bird,
    Blizzard,
    Buck,
    Crush,
    Danger,
    Distance,
    DoubleJump,
    Frosty,
    Grind,
    Jetpack,
    Jump,
    Lightning,
    Meteor,
    Mob,
    Mystery,
    NearMiss,
    Penguin,
    Skullies,
    Slalom,
    Smack,
    Snowball,
    Snowmobile,
    Spear,
    Speed,
    Treasure,
    Vehicle,
    Life,
    Shield,
    LuckyBreak,
    Resurrect,
    SafetySpring,
    Vault,
    Warp,
    Skip,
    Highscore,
    Fruit,
    Chicken,
    Cake,
    Shop,
    FieldKick,
    Sun,
    ENUM_SIZE
}
