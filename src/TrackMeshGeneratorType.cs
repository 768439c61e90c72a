/// <summary>
/// Lists track mesh generator choices, default, empty or water, with None at 0.
/// </summary>
public enum TrackMeshGeneratorType
{
    None,
    Default,
    Empty,
    Water
}
