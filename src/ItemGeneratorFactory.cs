/*
 * Converts item generator settings to and from integer type codes for the data serializer. A
 * setting's code is its ItemGeneratorType value, and one shared instance serves every caller.
 */
using System.Collections.Generic;

public class ItemGeneratorFactory : IDataSerializableFactory {
    private static ItemGeneratorFactory factory = new ItemGeneratorFactory();
    public static ItemGeneratorFactory Instance {
        get {
            return factory;
        }
    }

    public int GetSerializableType(IDataSerializable data) {
        return (int)((ItemGenerator)data).type;
    }

    public IDataSerializable GetInstance(int type) {
        // Any code becomes a plain ItemGenerator with that type, even a code that GetTypes does
        // not list.
        return new ItemGenerator((ItemGeneratorType)type);
    }

    public Dictionary<int, string> GetTypes() {
        Dictionary<int, string> result = new Dictionary<int, string>();
        result[(int)ItemGeneratorType.None] = "None";
        result[(int)ItemGeneratorType.Simple] = "Simple";
        result[(int)ItemGeneratorType.Random] = "Random";
        result[(int)ItemGeneratorType.Coins] = "Coins";
        result[(int)ItemGeneratorType.CaveDecoration] = "CaveDecoration";
        return result;
    }
}
