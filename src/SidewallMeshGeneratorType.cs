/// <summary>
/// Selects the sidewall mesh generator: wall, cave, empty or hill, with None at 0.
/// </summary>
public enum SidewallMeshGeneratorType
{
    None,
    Wall,
    Cave,
    Empty,
    Hill
}
