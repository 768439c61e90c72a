/// <summary>
/// Identifiers for purchase, conversion and menu events are numbered by position, from
/// BUY_ITEM_TYPE at 0 to MAIN_MENU_BUTTON at 25. The BUY_GEMS group entries differ only by the
/// amount in their names.
/// </summary>
public enum StatVar
{
    BUY_ITEM_TYPE,
    BUY_CHARACTER,
    BUY_GEAR_SNOWBOARD,
    BUY_GEAR_HAT,
    BUY_GEAR_SCARF,
    BUY_GEAR_SNOWMOBILE,
    BUY_GEAR_JETPACK,
    BUY_GEAR_AIR_MOUNT,
    BUY_SKILL,
    BUY_BOOST,
    BUY_WORLD,
    BUY_GEMS,
    CONVERT_GEMS_TO_SKULLIES,
    INSTANT_BUY_ITEM_TYPE_BY_GEMS,
    INSTANT_BUY_ITEM_BY_GEMS,
    INSTANT_BUY_ITEM_TYPE_BY_SKULLIES,
    INSTANT_BUY_ITEM_BY_SKULLIES,
    BUY_TAPJOY,
    BUY_GEMS_USD2_BY_GROUP,
    BUY_GEMS_USD5_BY_GROUP,
    BUY_GEMS_USD10_BY_GROUP,
    BUY_GEMS_USD30_BY_GROUP,
    BUY_GEMS_USD50_BY_GROUP,
    BUY_GEMS_USD100_BY_GROUP,
    MORE_GAMES,
    MAIN_MENU_BUTTON
}
