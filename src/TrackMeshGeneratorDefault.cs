/*
 * Builds the default floor mesh for a chunk from its track points. Each point emits four vertices,
 * the two outer edges and the two inner segment points, and takes its UVs from a floor texture
 * rectangle given in pixels and divided by 1024. The V coordinate moves back and forth between the
 * rectangle's ends instead of wrapping. Its offset and direction live in static fields, so
 * consecutive chunks using this generator continue the pattern; OnStartGeneratorType resets them
 * when the previous generator is absent or of another type.
 */
using UnityEngine;

public class TrackMeshGeneratorDefault : TrackMeshGenerator {

    static float lastUVoffset = 0;
    static float lastUVsign = 1.0f;

    public TrackMeshGeneratorDefault() : base(TrackMeshGeneratorType.Default) { }

    override protected void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
        if (lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != type) {
            lastUVoffset = 0;
            lastUVsign = 1;
        }
    }

    override protected void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
        float texMinX = trackMaterial.FloorTextureRect.x / 1024;
        float texMaxX = (trackMaterial.FloorTextureRect.xMax - 1) / 1024;

        // V is computed as 1 minus the scaled pixel coordinate, so texMinY is the larger of the
        // two.
        float texMinY = 1.0f - trackMaterial.FloorTextureRect.y / 1024;
        float texMaxY = 1.0f - (trackMaterial.FloorTextureRect.yMax - 1) / 1024;

        TrackPoint trackPoint = trackPoints[0];
        Color32 color = trackPoint.trackColor;

        int trackPointsLength = trackPoints.Length;

        Vector3 leftSeg = trackPoint.leftSegment;
        Vector3 rightSeg = trackPoint.rightSegment;

        // Steps per pass over the texture are FloorTextureLen/8 rounded up. A length of 20 gives 3
        // steps, so V moves 1/3 per point, in the direction saved in lastUVsign.
        int lenDiv = Mathf.CeilToInt((float)trackMaterial.FloorTextureLen / 8);
        float lenDivVal = (1.0f / lenDiv * lastUVsign);
        float uvOffset = lastUVoffset;
        float uvY = Mathf.Lerp(texMinY, texMaxY, uvOffset);
        // FloorTextureWall sets how far in from each side the inner segment vertices sample, and
        // uvX and uvX2 mirror each other.
        float uvX = Mathf.Lerp(texMinX, texMaxX, trackMaterial.FloorTextureWall);
        float uvX2 = Mathf.Lerp(texMinX, texMaxX, 1.0f - trackMaterial.FloorTextureWall);

        Vector2 leftUV = new Vector2(texMinX, uvY);
        Vector2 rightUV = new Vector2(texMaxX, uvY);

        Vector2 leftSegUV = new Vector2(uvX, uvY);
        Vector2 rightSegUV = new Vector2(uvX2, uvY);

        builder.StartDefaultTrack(trackPoint.left, leftSeg, rightSeg, trackPoint.right, color, color, color, color, leftUV, leftSegUV, rightSegUV, rightUV);

        for (int i = 1; i < trackPointsLength; i++) {
            trackPoint = trackPoints[i];
            color = trackPoint.trackColor;

            // The offset bounces at the ends. With steps of 1/3 from 0 it goes 0.33, 0.67, then
            // 1.0 and reverses, then 0.67, 0.33, then about 0, which snaps to 0 and reverses
            // again.
            uvOffset += lenDivVal;
            if (uvOffset >= 0.99f) {
                uvOffset = 1.0f;
                lenDivVal = -lenDivVal;
            } else if (uvOffset <= 0.01f) {
                uvOffset = 0;
                lenDivVal = -lenDivVal;
            }
            uvY = Mathf.Lerp(texMinY, texMaxY, uvOffset);

            leftUV = new Vector2(texMinX, uvY);
            rightUV = new Vector2(texMaxX, uvY);

            leftSegUV = new Vector2(uvX, uvY);
            rightSegUV = new Vector2(uvX2, uvY);

            leftSeg = trackPoint.leftSegment;
            rightSeg = trackPoint.rightSegment;

            builder.AddDefaultTrack(trackPoint.left, leftSeg, rightSeg, trackPoint.right, color, color, color, color, leftUV, leftSegUV, rightSegUV, rightUV);
        }
        // The next chunk of this type starts its first point at this V and keeps the same
        // direction.
        lastUVoffset = uvOffset;
        lastUVsign = Mathf.Sign(lenDivVal);
    }
}
