/*
 * Serializer factory for waypoint modifiers. The type field is written as an int, and GetInstance
 * rebuilds the matching modifier; any unknown value becomes a base modifier of type None.
 */
using System.Collections.Generic;

public class WaypointModifierFactory : IDataSerializableFactory {
    private static WaypointModifierFactory factory = new WaypointModifierFactory();
    public static WaypointModifierFactory Instance {
        get {
            return factory;
        }
    }

    /// <summary>
    /// Unlike SegmentFactory, GetGenerator here is an instance method, so callers reach it through
    /// Instance.
    /// </summary>
    public WaypointModifier GetGenerator(WaypointModifierType type) {
        switch (type) {
            case WaypointModifierType.CaveLighting: return new WaypointModifierCaveLighting();
        }
        return new WaypointModifier(WaypointModifierType.None);
    }

    public int GetSerializableType(IDataSerializable data) {
        return (int)((WaypointModifier)data).type;
    }

    public IDataSerializable GetInstance(int type) {
        return GetGenerator((WaypointModifierType)type);
    }

    /// <summary>
    /// Lists keys 0 and 1 with display labels, which are separate strings from the enum member
    /// names.
    /// </summary>
    public Dictionary<int, string> GetTypes() {
        Dictionary<int, string> result = new Dictionary<int, string>();
        result[0] = "None";
        result[1] = "CaveLightning";

        return result;
    }
}
