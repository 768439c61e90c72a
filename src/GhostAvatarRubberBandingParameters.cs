/// <summary>
/// Tuning read by GhostAvatar rubber banding: distance bands at 100 and 200, slower multipliers
/// ahead of the player, faster ones behind, and 1.25 while race time is under 5.
/// </summary>
[System.Serializable]
public class GhostAvatarRubberBandingParameters
{
	public float playingSpeedChangeRate = 0.5f;
	public float nearDistance = 100;
	public float farDistance = 200;
	public float farAheadSpeedMultiplier = 0.5f;
	public float nearAheadSpeedMultiplier = 0.75f;
	public float closeAheadSpeedMultiplier = 0.9f;
	public float closeBehindSpeedMultiplier = 1.1f;
	public float nearBehindSpeedMultiplier = 1.25f;
	public float farBehindSpeedMultiplier = 1.5f;
	public float startupSpeedMultiplier = 1.25f;
	public float startupTime = 5f;
}
