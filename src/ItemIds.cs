/// <summary>
/// Defines fixed string IDs for game items as constants, so code can refer to an item type by name
/// instead of repeating raw text.
/// </summary>
public class ItemIds
{
	public const string ITEM_ID_SKULLY = "skully";
	public const string ITEM_ID_SKULLY_SPAWNER = "skullyspawner";
	public const string ITEM_ID_POINTS_SPAWNER = "pointsspawner";
	public const string ITEM_ID_FUEL = "fuel";
	public const string ITEM_ID_TREASURE = "treasure";
	public const string ITEM_ID_CAVE_ENTRANCE = "caveentrance";
	public const string ITEM_ID_METEOR_CRATER = "meteorcrater";
	/// <summary>
	/// The two meteor IDs differ only by the trailing "2", so matching on the "meteor" prefix alone
	/// would catch both.
	/// </summary>
	public const string ITEM_ID_METEOR_EXPLODE_TOUCHED = "meteor";
	public const string ITEM_ID_METEOR_EXPLODE_PLAYER_NEAR = "meteor2";
	public const string ITEM_ID_PENGUIN = "penguin";
	public const string ITEM_ID_PENGUIN_BOMB = "penguinbomb";
	public const string ITEM_ID_ESKIMO_SPEAR = "eskimospear";
	public const string ITEM_ID_BUCK = "buck";
	public const string ITEM_ID_MYSTERY_BOX = "mysterybox";
	public const string ITEM_ID_SHIELD = "shield";
	/// <summary>
	/// Unlike the other IDs, this one starts with a capital letter, so case-sensitive comparisons
	/// must use it exactly.
	/// </summary>
	public const string ITEM_ID_LIFE = "Life";
	public const string ITEM_ID_WARP = "warp";
	public const string ITEM_ID_POWERUP_BIRD = "powerupBird";
	
	/// <summary>
	/// A group of five IDs, kept in listed order in one array rather than as separate constants.
	/// </summary>
	public static string[] ITEM_IDS_POINTS = {
		"strawberry", 
		"banana", 
		"pineapple", 
		"cake",
		"chicken"
	};
}
