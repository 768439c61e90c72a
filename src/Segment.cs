/*
 * Base track segment that yields track chunks. Init seeds its random generator and then calls
 * OnInit, so subclass setup draws from the freshly seeded values.
 */
using UnityEngine;

public class Segment : IDataSerializable {
    public SegmentType type;
    public float probability;
    public string id;

    protected RandomGenerator rnd = new RandomGenerator();

    public Segment(SegmentType type) {
        this.type = type;
    }

    public void Init(int randomSeed) {
        rnd.Init(randomSeed);
        OnInit();
    }

    protected virtual void OnInit() { }

    public virtual bool HasNextChunk() {

        return true;

    }

    /// <summary>
    /// Subclasses override this together with HasNextChunk to hand out chunks one at a time.
    /// </summary>
    public virtual TrackChunk GetNextChunk() {
        return null;
    }

    public virtual void Serialize(DataSerializer dataSerializer) {
    }
}
