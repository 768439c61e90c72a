/*
 * Mesh generator type that adds no geometry and reports that it has no floor.
 */
using UnityEngine;

public class TrackMeshGeneratorEmpty : TrackMeshGenerator {
    public TrackMeshGeneratorEmpty() : base(TrackMeshGeneratorType.Empty) { hasFloor = false; }

    override protected void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
    }
}
