/// <summary>
/// The factory the TrackChunk fields name in their DataSerializable attribute.
/// </summary>
public class TrackChunkFactory : DefaultDataSerializableFactory<TrackChunk>
{
}
