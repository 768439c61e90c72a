/*
 * Places a blob shadow mesh on the ground under an NPC's body joint, but only near the player's
 * avatar. Start switches the object off on low quality and caches the mesh, renderer, scale and
 * squared radii. Update casts 50 units down from the joint, lays the mesh on the hit surface and
 * grows it with height. It also fades the mesh in the outer band and shows the renderer only while
 * the ray hits within range.
 */
using UnityEngine;

/* Followed the tutorial on unify at
 * http://forum.unity3d.com/threads/saturday-morning-tutorial-shadow-decals.28164/
 */

public class NpcShadow : MonoBehaviour {
    private const int GROUND_LAYER_MASK = 10240;

    public GameObject bodyJoint;

    private Transform bodyTransform;
    private Transform trans;
    private Material shadowMaterial;
    private Color32[] vColors;
    private Mesh shadowMesh;
    private Renderer shadowRenderer;
    private Vector3 originalScale;

    public float visibleRadius = 150.0f;
    public float alphaThresholdDistance = 50.0f;

    /// <summary>
    /// Squared so Update can compare distances without a square root; with the defaults these are
    /// 40000 and 22500.
    /// </summary>
    private float fullVisibleSqr;
    private float visibleRadiusSqr;

    public void Start() {
        if (QualityManager.GetQuality() == Quality.LOW)
        {
            this.gameObject.SetActive(false);
            return;
        }
        bodyTransform = bodyJoint.transform;
        trans = transform;
        originalScale = trans.localScale;
        if (GetComponent<MeshFilter>() == null || GetComponent<MeshRenderer>() == null)
        {
            Debug.LogError("Shadow needs mesh filter and renderer");
        }
        shadowMesh = GetComponent<MeshFilter>().mesh;
        shadowRenderer = renderer;
        int vertexCount = shadowMesh.vertexCount;
        vColors = new Color32[vertexCount];
        fullVisibleSqr = (visibleRadius + alphaThresholdDistance) * (visibleRadius + alphaThresholdDistance);
        visibleRadiusSqr = visibleRadius * visibleRadius;
    }

    public void Update() {
        // While paused, the shadow keeps its last placement and visibility.
        if (PauseManager.Pause) return;
        float distSqr = (trans.position - CharHelper.GetAvatarPosition()).sqrMagnitude;
        bool isVisible = false;
        if (distSqr < fullVisibleSqr) {
            RaycastHit floorHit;
            // Look for ground point
            isVisible = Physics.Raycast(bodyTransform.position, -Vector3.up, out floorHit, 50.0f, GROUND_LAYER_MASK);
            // A height h scales the mesh by 1 + min(h²/10, 1): at 2 units it is 1.4 times, and
            // from about 3.2 units up it stays at 2 times.
            if (isVisible) {
                trans.position = floorHit.point + floorHit.normal * 0.01f;
                trans.up = floorHit.normal;
                // Adjust scale depending on height over ground
                trans.localScale = originalScale * (1.0f + Mathf.Clamp(floorHit.distance*floorHit.distance / 10.0f, 0.0f, 1.0f));
                // Adjust visibility between visibleRadius and visibleRadius + alphaThresholdDistance
                if (distSqr > visibleRadiusSqr) {
                    // Linear fade across the outer band: at 175 units, (175-150)/50 = 0.5, giving
                    // alpha 0.5 and byte 127 for every vertex color.
                    float alpha = 1.0f - Mathf.Clamp01((Mathf.Sqrt(distSqr)-visibleRadius)/alphaThresholdDistance);
                    Color32 c = new Color32(255, 255, 255, (byte)(alpha*255));
                    for (int i = 0; i < vColors.Length; i++) {
                        vColors[i] = c;
                    }
                    shadowMesh.colors32 = vColors;
                }
            }
        }
        // Assigned only on change, so a steady state costs no renderer write.
        if (shadowRenderer.enabled != isVisible) {
            shadowRenderer.enabled = isVisible;
        }
    }
}
