/// <summary>
/// Says whether a pickup sits on the Floor (0) or in the Air (1).
/// </summary>
public enum PickupLocationType
{
    Floor,
    Air
}
