/// <summary>
/// One shared interpolator per type.
/// </summary>
public class WaypointInterpolatorFactory
{
	/// <summary>
	/// Built once and shared: each GetInterpolator call returns one of these three objects, never a
	/// new one, so callers asking for the same type share an instance.
	/// </summary>
	private static WaypointInterpolator cubicHermitSpline = new WaypointInterpolator(WaypointInterpolatorType.CubicHermitSpline);
	private static WaypointInterpolator lineal = new WaypointInterpolator(WaypointInterpolatorType.Lineal);
	private static WaypointInterpolator deCasteljau = new WaypointInterpolator(WaypointInterpolatorType.DeCasteljau);

	public static WaypointInterpolator GetInterpolator(WaypointInterpolatorType type)
	{
		switch (type) {
			case WaypointInterpolatorType.Lineal:
				return lineal;
			case WaypointInterpolatorType.DeCasteljau:
				return deCasteljau;
		}
		// Any type not matched above, CubicHermitSpline included, falls through to the cubic
		// spline interpolator.
		return cubicHermitSpline;
	}
}
