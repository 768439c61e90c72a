/// <summary>
/// Lists vehicle kinds, with None at 0 and JetpackBomb last at 5.
/// </summary>
public enum VehicleType
{
    None,
    Jetpack,
    Snowball,
    Bird,
    Snowmobile,
    JetpackBomb
}
