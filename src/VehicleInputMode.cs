/// <summary>
/// Lists vehicle input modes: Continuous at 0 or Single at 1.
/// </summary>
public enum VehicleInputMode
{
    Continuous,
    Single
}
