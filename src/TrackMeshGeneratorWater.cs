/*
 * Builds a water surface for a chunk as a strip of quads with two vertices per track point. It
 * uses the same back-and-forth V scrolling as the default floor, kept in this class's own static
 * fields, which persist across consecutive water chunks and reset when the previous generator
 * differs. When every later point is at least 1000 wide and has the first point's RGB colour, the
 * chunk collapses to a single quad from the first to the last point.
 */
using UnityEngine;

public class TrackMeshGeneratorWater : TrackMeshGenerator {

    static float lastUVoffset = 0;
    static float lastUVsign = 1.0f;

    public TrackMeshGeneratorWater() : base(TrackMeshGeneratorType.Water) { hasFloor = false; }

    override protected void OnStartGeneratorType(TrackMeshGenerator lastTrackMeshGenerator, MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
        if (lastTrackMeshGenerator == null || lastTrackMeshGenerator.type != type) {
            lastUVoffset = 0;
            lastUVsign = 1;
        }
    }

    override protected void GenerateMesh(MeshBuilder builder, TrackPoint[] trackPoints, TrackMaterial trackMaterial, TrackChunk chunk) {
        TrackPoint trackPoint = trackPoints[0];
        float uvXleft = 0;
        // U spans the track width divided by WaterTextureWidth, so a track 20 wide with a texture
        // width of 10 repeats the texture twice across.
        float uvXright = trackPoint.width / trackMaterial.WaterTextureWidth;
        float uvYmin = 0;
        float uvYmax = 1;
        Color32 cLeft = trackPoint.trackColor;

        int trackPointsLength = trackPoints.Length;

        int lenDiv = Mathf.CeilToInt((float)trackMaterial.WaterTextureLen / 8);
        float lenDivVal = (1.0f / lenDiv * lastUVsign);
        float uvOffset = lastUVoffset;
        float uvY = Mathf.Lerp(uvYmin, uvYmax, uvOffset);

        Vector2 leftUV = new Vector2(uvXleft, uvY);
        Vector2 rightUV = new Vector2(uvXright, uvY);

        builder.StartSharedQuads1(trackPoint.left, trackPoint.right, cLeft, cLeft, leftUV, rightUV);

        // The flatness check ignores alpha and the first point's width.
        bool isFullFlat = true;
        Color32 col0 = trackPoints[0].trackColor;
        for (int i = 1; i < trackPointsLength; i++) {
            if (trackPoints[i].width < 1000 || trackPoints[i].trackColor.r != col0.r || trackPoints[i].trackColor.g != col0.g || trackPoints[i].trackColor.b != col0.b) {
                isFullFlat = false;
                break;
            }
        }

        // The single quad reuses the first point's UVs and colour at its far end and leaves
        // uvOffset unchanged, so the next water chunk starts at the same V.
        if (isFullFlat) {
            trackPoint = trackPoints[trackPoints.Length - 1];
            builder.AddSharedQuads1(trackPoint.left, trackPoint.right, cLeft, cLeft, leftUV, rightUV);
        } else {
            for (int i = 1; i < trackPointsLength; i++) {
                trackPoint = trackPoints[i];
                cLeft = trackPoint.trackColor;

                uvOffset += lenDivVal;
                if (uvOffset >= 0.99f) {
                    uvOffset = 1.0f;
                    lenDivVal = -lenDivVal;
                } else if (uvOffset <= 0.01f) {
                    uvOffset = 0;
                    lenDivVal = -lenDivVal;
                }
                uvY = Mathf.Lerp(uvYmin, uvYmax, uvOffset);

                leftUV = new Vector2(uvXleft, uvY);
                rightUV = new Vector2(uvXright, uvY);

                builder.AddSharedQuads1(trackPoint.left, trackPoint.right, cLeft, cLeft, leftUV, rightUV);
            }
        }

        lastUVoffset = uvOffset;
        lastUVsign = Mathf.Sign(lenDivVal);
    }
}
