/// <summary>
/// Lists speed steps from VERY_SLOW at 0 to VERY_FAST at 4, with NONE at -1.
/// </summary>
public enum RubberBandingSpeed
{
    NONE = -1,
    VERY_SLOW,
    SLOW,
    NORMAL,
    FAST,
    VERY_FAST
}
