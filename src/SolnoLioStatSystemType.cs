/// <summary>
/// Where the player-info reports go on a platform (SolnoLioConfig.stat*): nowhere, or the game's own server.
/// </summary>
public enum SolnoLioStatSystemType
{
	NONE,
	GARVARO
}
