/// <summary>
/// Prefab names for vehicles; the defaults match the fallback names VehicleFactory builds.
/// </summary>
public class VehicleSkinIds
{
	public const string DEFAULT_BIRD_SKIN_ID = "Bird";

	public const string DEFAULT_SNOWMOBILE_SKIN_ID = "BasicSnowmobile";

	public const string DEFAULT_SNOWBALL_SKIN_ID = "Snowball";

	public const string DEFAULT_JETPACK_SKIN_ID = "BasicJetpack";

	public const string BOMB_JETPACK_SKIN_ID = "BombJetpack";
}
