/*
 * Maps numeric segment types to Segment objects for the data serializer. The written type comes
 * from a segment's type field, and GetInstance rebuilds an empty segment of that type through
 * GetGenerator.
 */
using System.Collections.Generic;

public class SegmentFactory : IDataSerializableFactory {
    private static SegmentFactory factory = new SegmentFactory();
    public static SegmentFactory Instance {
        get {
            return factory;
        }
    }

    public static Segment GetGenerator(SegmentType type) {
        switch (type) {
            case SegmentType.Sequence: return new SegmentSequence();
        }
        // Any type other than Sequence falls back to a plain Segment marked None.
        return new Segment(SegmentType.None);
    }

    public int GetSerializableType(IDataSerializable data) {
        return (int) (data as Segment).type;
    }

    public IDataSerializable GetInstance(int type) {
        return GetGenerator((SegmentType)type);
    }

    public Dictionary<int, string> GetTypes() {
        Dictionary<int, string> result = new Dictionary<int, string>();
        result[1] = "Sequence";

        return result;
    }
}
