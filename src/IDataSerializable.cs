/// <summary>
/// Lets an object write its own state through the DataSerializer it is given.
/// </summary>
public interface IDataSerializable
{
    void Serialize(DataSerializer dataSerializer);
}
