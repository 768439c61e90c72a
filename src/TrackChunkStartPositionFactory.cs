/// <summary>
/// The factory the TrackChunkStartPosition fields name in their DataSerializable attribute.
/// </summary>
public class TrackChunkStartPositionFactory : DefaultDataSerializableFactory<TrackChunkStartPosition>
{
}
