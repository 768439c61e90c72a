/// <summary>
/// The factory the ItemReference fields name in their DataSerializable attribute.
/// </summary>
public class ItemReferenceFactory : DefaultDataSerializableFactory<ItemReference>
{
}
