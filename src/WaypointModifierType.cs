/// <summary>
/// Lists waypoint modifiers, where CaveLighting is the only one besides None.
/// </summary>
public enum WaypointModifierType
{
    None,
    CaveLighting
}
