/// <summary>
/// Per-chunk item generator setting; the chunk data keeps its type.
/// </summary>
public class ItemGenerator : IDataSerializable {
    public ItemGeneratorType type;

    public ItemGenerator(ItemGeneratorType type) {
        this.type = type;
    }

    public virtual void Serialize(DataSerializer dataSerializer) {
    }
}
