/// <summary>
/// Surface of a chunk a decoration is placed on; None places nothing.
/// </summary>
public enum DecorationTarget
{
    None,
    Track,
    Hill,
    Wall,
    Ceil
}
