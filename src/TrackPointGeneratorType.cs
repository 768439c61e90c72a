/// <summary>
/// Lists track point generator choices, where Default is the only option besides None.
/// </summary>
public enum TrackPointGeneratorType
{
    None,
    Default
}
