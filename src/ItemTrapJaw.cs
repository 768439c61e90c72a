/// <summary>
/// The jaw trap; its border and front triggers (JawBorderCollision, JawFrontCollision) point at it.
/// </summary>
public class ItemTrapJaw : Item
{
}
