/// <summary>
/// Marks, on the main track, where the player comes back out of a portal (TrackManager.ExitPortal
/// returns to the nearest one, on the chunk it is attached to).
/// </summary>
public class ItemPortalExit : Item
{
}
