/// <summary>
/// The snowball the player rolls in.
/// </summary>
public class VehicleSnowball : Vehicle
{
}
