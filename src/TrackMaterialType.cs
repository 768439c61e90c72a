/// <summary>
/// Lists track surface materials: Snow at 0 and Water at 1.
/// </summary>
public enum TrackMaterialType
{
    Snow,
    Water
}
