/// <summary>
/// Lists the gore styles an item can have: Spiky, Slicy, Woody or Blunty.
/// </summary>
public enum ItemGoreType
{
    Spiky,
    Slicy,
    Woody,
    Blunty
}
