/*
 * Colours a chunk's waypoints as if lit by lamps spaced along the track. Waypoint 0 and each
 * waypoint where a lamp falls get lightColor on the track and sidewall, and all others get
 * noLightColor. Chunks with fewer than two waypoints are left unchanged.
 */
using UnityEngine;

public class WaypointModifierCaveLighting : WaypointModifier {
    #region serializable fields
    [DataSerializable]
    public float lightsDistance = 20.0f;
    [DataSerializable]
    public Color32 lightColor = Color.white;
    [DataSerializable]
    public Color32 noLightColor = Color.gray;
    #endregion

    public WaypointModifierCaveLighting() : base(WaypointModifierType.CaveLighting) { 
    }

    public override void Serialize(DataSerializer dataSerializer) {
        base.Serialize(dataSerializer);

        dataSerializer.Serialize("lightsDistance", ref lightsDistance);
        dataSerializer.Serialize("lightColor", ref lightColor);
        dataSerializer.Serialize("noLightColor", ref noLightColor);
    }

    protected override void Modify(TrackChunk chunk, TrackWaypoint[] waypoints) {
        if (waypoints.Length < 2) {
            return;
        }

        float lastLampDistance = 0;
        // At loop index i, distToStart is the distance from waypoint 0 to waypoint i.
        float distToStart = waypoints[1].trackDistanceAbsolute - waypoints[0].trackDistanceAbsolute;
        waypoints[0].sidewallColor = lightColor;
        waypoints[0].trackColor = lightColor;
        for (int i = 1; i < waypoints.Length; i++) {
            // A waypoint is lit once it lies more than lightsDistance past the previous lamp. With
            // spacing 8 and lightsDistance 20, waypoints at 24 and 48 are lit, and those in
            // between are not.
            if (distToStart > lastLampDistance + lightsDistance) {
                waypoints[i].sidewallColor = lightColor;
                waypoints[i].trackColor = lightColor;
                lastLampDistance = distToStart;
            } else {
                waypoints[i].sidewallColor = noLightColor;
                waypoints[i].trackColor = noLightColor;
            }

            // The last waypoint has no next one to measure to.
            if (i + 1 < waypoints.Length) {
                distToStart += waypoints[i+1].trackDistanceAbsolute - waypoints[i].trackDistanceAbsolute;
            }
        }
    }
}
