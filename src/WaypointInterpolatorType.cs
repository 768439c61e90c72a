/// <summary>
/// Lists waypoint interpolation choices: CubicHermitSpline, Lineal or DeCasteljau.
/// </summary>
public enum WaypointInterpolatorType
{
    CubicHermitSpline,
    Lineal,
    DeCasteljau
}
