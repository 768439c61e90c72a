/// <summary>
/// Vehicle a challenge makes the player use. NORMAL (0) asks for none, so the run's own vehicles,
/// birds and power-ups stay; NONE is what an unknown name resolves to.
/// </summary>
public enum BeldeToVehicleType
{
	NONE = -1,
	NORMAL,
	BIRD,
	JETPACK,
	SNOWBALL,
	SNOWMOBILE
}
