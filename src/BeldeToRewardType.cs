/// <summary>
/// What a challenge gives when it is won. NONE is -1, the value a missing reward type reads as, so
/// Validate refuses a challenge without one.
/// </summary>
public enum BeldeToRewardType
{
	NONE = -1,
	SKULLIES,
	BUCKS,
	SHOP_ITEM,
	SHIELD,
	SAFETY_SPRING,
	CLOVER,
	SCARF,
	EARLY_START
}
