/// <summary>
/// Lists NPC kinds, mostly Eskimo variants plus Penguin, with None at 0.
/// </summary>
public enum NpcType
{
    None,
    Eskimo,
    EskimoDouble,
    Penguin,
    EskimoCarrier,
    EskimoBombs
}
