/// <summary>
/// The factory the TrackWaypoint fields name in their DataSerializable attribute.
/// </summary>
public class TrackWaypointFactory : DefaultDataSerializableFactory<TrackWaypoint>
{
}
