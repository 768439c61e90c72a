/// <summary>
/// Lists reaper states near the player and during a hit, where a hit ends in either success or a
/// miss.
/// </summary>
public enum ReaperState
{
    NearPlayer,
    NearPlayerWaiting,
    HitPlayer,
    HitPlayerSuccess,
    HitPlayerMiss
}
