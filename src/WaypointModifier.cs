/*
 * Base for serializable modifiers that change a chunk's interpolated waypoints. The public Modify
 * passes those waypoints to the overridable hook, which does nothing here.
 */
using UnityEngine;

public class WaypointModifier : IDataSerializable {
    public WaypointModifierType type;

    public WaypointModifier(WaypointModifierType type) {
        this.type = type;
    }
    
    public void Modify(TrackChunk chunk) {
        Modify(chunk, chunk.interpolatedWaypoints);
    }

    protected virtual void Modify(TrackChunk chunk, TrackWaypoint[] waypoints) {  
    }

    public virtual void Serialize(DataSerializer dataSerializer) {        
    }
}
