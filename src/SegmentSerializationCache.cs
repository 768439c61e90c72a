/*
 * Shares one segment generator per editor behaviour name. The first behaviour with a given name
 * initializes and caches its generator, and later behaviours with that name get the cached one
 * without calling Init.
 */
using System.Collections.Generic;

public class SegmentSerializationCache {
    private static Dictionary<string, Segment> cache = new Dictionary<string, Segment>();

    public static void InitSegmentGeneratorEditor(SegmentGeneratorEditorBehavior segmentBehavior) {
        var id = segmentBehavior.name;
        if (cache.ContainsKey(id)) {
            segmentBehavior.segmentGenerator = cache[id];
        } else {
            segmentBehavior.Init();
            cache[id] = segmentBehavior.segmentGenerator;
        }
    }
}
