/// <summary>
/// Names two mounting modes: along a LINE or along a SPLINE.
/// </summary>
public enum MountOver
{
    LINE,
    SPLINE
}
