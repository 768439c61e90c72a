/*
 * Converts between the serialized type code and the item reference classes: GetSerializableType
 * picks the code for an object being written, GetInstance builds an empty object of a code being
 * read, and GetTypes lists the codes with display names.
 */
using System.Collections.Generic;

/// <summary>
/// Maps the serialized SegmentItemReferenceType to the item reference classes and back.
/// </summary>
public class SegmentItemReferenceFactory : IDataSerializableFactory {
    private static SegmentItemReferenceFactory factory = new SegmentItemReferenceFactory();
    public static SegmentItemReferenceFactory Instance {
        get {
            return factory;
        }
    }

    public int GetSerializableType(IDataSerializable data) {
        // An object that is neither a rail nor a selector is written as Default.
        if (data is SegmentItemReferenceRail) {
            return (int)SegmentItemReferenceType.Rail;
        }
        if (data is SegmentItemReferenceSelector) {
            return (int)SegmentItemReferenceType.Selector;
        }
        return (int)SegmentItemReferenceType.Default;
    }

    public IDataSerializable GetInstance(int type) {
        // An unknown code falls through to a plain SegmentItemReference rather than failing.
        switch ((SegmentItemReferenceType)type) {
            case SegmentItemReferenceType.Rail: return new SegmentItemReferenceRail();
            case SegmentItemReferenceType.Selector: return new SegmentItemReferenceSelector();
        }
        return new SegmentItemReference();
    }

    public Dictionary<int, string> GetTypes() {
        Dictionary<int, string> result = new Dictionary<int, string>();
        result[(int)SegmentItemReferenceType.Default] = "Default";
        result[(int)SegmentItemReferenceType.Rail] = "Rail";
        result[(int)SegmentItemReferenceType.Selector] = "Selector";
        return result;
    }
}
