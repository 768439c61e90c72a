/*
 * Animates one on-screen splat. Initialize sets a random roll and a duration of 75–100% of
 * animLength. Update then quickly scales the quad to full size, sets vertex alpha from fadeCurve
 * capped at maxAlpha, and hands itself back to ScreenSplatManager once the duration passes.
 * Initialize must run before Update, because the duration is zero until then.
 */
using UnityEngine;

public class ScreenSplat : MonoBehaviour
{
    public AnimationCurve fadeCurve;
    public GameObject childMesh;
    public float animLength = 1;
    public float maxAlpha = 1;

    protected float animLengthRandomized = 0f;
    protected float timeCounter = 0f;
    private const int VERTEX_COUNT = 4;
    protected Mesh mesh;
    protected Color32[] colorsCache = new Color32[VERTEX_COUNT];

    public virtual void Awake()
    {
        mesh = childMesh.GetComponent<MeshFilter>().mesh;
    }

    public void Initialize()
    {
        timeCounter = 0f;

        childMesh.transform.localRotation = Quaternion.Euler(new Vector3(Random.value * 360, 90, 90));

        animLengthRandomized = animLength * (0.75f + Random.value * 0.25f);

        Update();
    }

    public virtual void Update()
    {

        timeCounter += Time.deltaTime;

        float val = Mathf.Clamp01(timeCounter / animLengthRandomized);
        // maxAlpha caps the curve, and Clamp01 keeps the result within the byte range used below.
        float alpha = Mathf.Clamp01(Mathf.Clamp(fadeCurve.Evaluate(val), 0, maxAlpha));

        // Full scale is reached at 2.25% of the duration. For a 1 s duration, that is about 0.0225
        // s.
        childMesh.transform.localScale = Vector3.one * Mathf.Clamp01(val / 0.0225f);

        // apply new alpha to color structure cache
        Color32 fadeColor = new Color32(255, 255, 255, (byte)Mathf.RoundToInt(alpha * 255));
        for (int i = 0; i < VERTEX_COUNT; ++i)
        {
            colorsCache[i] = fadeColor;
        }
        mesh.colors32 = colorsCache;

        if (timeCounter > animLengthRandomized)
            MonoBehaviorSingleton<ScreenSplatManager>.Instance.ReturnSplat(this);
    }
}
