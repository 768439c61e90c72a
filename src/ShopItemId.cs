/// <summary>
/// Shop ids fall into three blocks: Fred 1 to Zombie_Fred 11, Health 101 to Portal 107, and Shield
/// 200 to Lucky_Charm 203, with None at -1.
/// </summary>
public enum ShopItemId
{
    None = -1,
    Fred = 1,
    Ogama_Ladder,
    Haward_Sparks,
    Emotika_Diva,
    M_Gandalfi,
    Martin_Castor,
    Outrageous_B,
    Crash_T_Dummy,
    Lebron,
    Mental_Dude,
    Zombie_Fred,
    Shield = 0xc8,
    Head_Start,
    Resurrect,
    Lucky_Charm,
    Health = 0x65,
    Meteor,
    Post_Mortem,
    Slow_Motion,
    Treasure,
    Force_Push,
    Portal
}
