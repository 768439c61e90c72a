using System.Collections.Generic;

/// <summary>
/// Factory for a serializable type with no subtypes: every instance is a new T, of type 0.
/// </summary>
public class DefaultDataSerializableFactory<T> : IDataSerializableFactory where T : IDataSerializable, new()
{
    private static DefaultDataSerializableFactory<T> factory = new DefaultDataSerializableFactory<T>();
    public static DefaultDataSerializableFactory<T> Instance {
        get {
            return factory;
        }
    }

    public int GetSerializableType(IDataSerializable data) {
        return 0;
    }

    public IDataSerializable GetInstance(int type) {
        return new T();
    }

    public Dictionary<int, string> GetTypes() {
        Dictionary<int, string> result = new Dictionary<int, string>();
        result[0] = typeof(T).Name;
        return result;
    }
}
