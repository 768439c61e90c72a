/// <summary>
/// Collision layers are indexed 0 to 2, and Count comes out as 3, the number of layers before it.
/// </summary>
public enum PlayerCollisionLayer
{
    Item,
    Pickup,
    NPC,
    Count
}
