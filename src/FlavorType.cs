/// <summary>
/// Terrain flavour of a segment; the names match the segment subfolders.
/// </summary>
public enum FlavorType
{
    Cliff,
    Flat,
    Cave
}
