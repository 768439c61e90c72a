/*
 * Maps serializable objects to integer type codes and back, and lists each code with a name.
 */
using System.Collections.Generic;

public interface IDataSerializableFactory
{
    int GetSerializableType(IDataSerializable data);

    IDataSerializable GetInstance(int type);

    Dictionary<int, string> GetTypes();
}
