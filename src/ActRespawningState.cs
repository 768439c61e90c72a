/// <summary>
/// The phases of ActPlayerRespawning that the camera follows: the avatar drops in from above
/// (FALL) or is carried back along the track (SPLINE) before it lands.
/// </summary>
public enum ActRespawningState
{
	SPLINE,
	FALL,
	DONE
}
