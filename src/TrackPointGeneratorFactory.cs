/// <summary>
/// Returns a default point generator for Default, and a base generator whose GeneratePoints yields
/// null for any other type.
/// </summary>
public class TrackPointGeneratorFactory {
    public static TrackPointGenerator GetGenerator(TrackPointGeneratorType type) {
        switch (type) {
            case TrackPointGeneratorType.Default: return new TrackPointGeneratorDefault();
        }
        return new TrackPointGenerator(TrackPointGeneratorType.None);
    }
}
