/// <summary>
/// Extra sidewall geometry a chunk can carry; the value is the serialized type id.
/// </summary>
public enum ExtraSidewallMeshGeneratorType
{
    None = 0,
    BigCave = 1
}
