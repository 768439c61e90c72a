/*
 * A pooled blood decal on a four-vertex quad: Start shows one random cell of a texture atlas and
 * resets scales, then each frame Update grows the quad and raises its alpha over fadeInLength,
 * switches to fade-out once waitLength passes, and fades alpha over fadeOutLength. BloodyPart
 * positions a splat, calls Start itself and then Stretch, so Start's scale reset must come first.
 * Reset clears the phase flags for reuse, and FadeOut skips straight to the fade-out phase.
 */
using UnityEngine;

public class BloodSplat : MonoBehaviour, Poolable
{
    protected const int VERTEX_COUNT = 4;

    public GameObject childMesh;
    public AnimationCurve fadeCurve;
    public float fadeInLength = 0.25f;
    public float fadeOutLength = 1f;
    public float waitLength = 1f;

    public bool directional = false;
    public Vector3 directionalScale = Vector3.one;
	protected bool running = true;
    public bool pool = false;
    protected float timeCounter = 0f;
    protected Mesh mesh;
    protected bool fadeOut = false;
    protected Color32[] colorsCache = new Color32[VERTEX_COUNT];
    protected Vector2[] uvsCache = new Vector2[VERTEX_COUNT];

	public virtual void Start () {
        if (!ConfigParams.Instance.UseGore())
        {
            foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
                renderer.enabled = false;
        }

        // MeshFilter.mesh gives this object its own mesh copy, so the colour and UV writes below
        // do not affect other splats.
        mesh = childMesh.GetComponent<MeshFilter>().mesh;
        transform.localScale = Vector3.one;
        childMesh.transform.localScale = Vector3.one;
       
		if(directional)
		{
            // A negative height flips V, so the quad shows the 0.5–1 by 0–0.5 region upside down.
            RandomizeUVs(mesh, 0.5f, 0.5f, 0.5f, -0.5f, 1, 1, 0, 0);
            childMesh.transform.localPosition = Vector3.forward;
            childMesh.transform.localRotation = Quaternion.Euler(0f,0f, 0f);

		}
		else
		{
            // Pool are direct sprites so we need a lower range & other params
            if (pool)
            {
                RandomizeUVs(mesh, 0.5f, 0.5f, 0.25f, 0.25f, 1, 1, 0, 0);
                // With the default values, fade-in becomes 12.5 s, wait becomes 5 s and fade-out
                // becomes 5 s.
                this.fadeInLength = this.fadeInLength * 50f;
                this.waitLength = this.waitLength * 5f;
                this.fadeOutLength = this.fadeOutLength * 5f;
            }
            else if (Random.Range(0f, 1f) > 0.5f)
                RandomizeUVs(mesh, 0.5f, 0.5f, 0.5f, 0.5f, 2, 2, Random.Range(0, 2), Random.Range(0, 2));
            else
                RandomizeUVs(mesh, 0f, 0f, 0.5f, 0.25f, 2, 1, Random.Range(0, 2), 0);

            childMesh.transform.localPosition = Vector3.zero;
            childMesh.transform.localRotation = Quaternion.Euler(0f, Random.Range(0, 360), 0f);
		}

        // Applies the first frame's scale and alpha at once, so the quad does not show at full
        // size for a frame.
        Update();

	}
	
	public virtual void Update () {

        timeCounter += Time.deltaTime;

        // The time limit is fadeInLength or fadeOutLength, depending on the phase, while
        // waitLength controls when the phase changes.
        if (timeCounter <= (fadeOut ? fadeOutLength : fadeInLength) && running)
        {
            float val = Mathf.Clamp01(timeCounter / (fadeOut ? fadeOutLength : fadeInLength));
            // For pool splats, scale goes from 0.25 to 1.25 and skips the curve. For example, val
            // 0.5 gives 0.75. Alpha is clamped to 1 below.
            float curveVal = pool ? val+0.25f : fadeCurve.Evaluate(val);
            float newScale = fadeOut ? 1 - curveVal : curveVal;

            // Only fade-in changes scale, so fade-out keeps the last size and lowers alpha only.
            if (!fadeOut)
            {
                if(!directional)
                    childMesh.transform.localScale = Vector3.one * newScale;
                else
                    transform.localScale = directionalScale *newScale;
            }
        
            // create the color structure
            Color32 fadeColor = new Color32 (255, 255, 255, (byte)Mathf.RoundToInt(Mathf.Clamp01(newScale) * 255));
                
            for (int i = 0; i < VERTEX_COUNT; ++i)
            {
                colorsCache[i] = fadeColor;
            }
            mesh.colors32 = colorsCache;
        }

        // The first time waitLength passes, the timer restarts for fade-out. The second time,
        // animation stops with alpha at its last value.
        if(!fadeOut && timeCounter > waitLength)
        {
            timeCounter = 0;
            fadeOut = true;
        }
        else if (timeCounter > waitLength)
        {
			running = false;
		}
	}

    /// <summary>
    /// Splits the UV rectangle (x, y, width, height) into spriteX by spriteY cells and picks cell
    /// (rX, rY). For example, (0.5, 0.5, 0.5, 0.5, 2, 2, 1, 0) gives cell size 0.25 and spans U
    /// 0.75–1, V 0.5–0.75. Vertices are ordered top-left, top-right, bottom-left, bottom-right.
    /// </summary>
    protected void RandomizeUVs(Mesh sourceMesh, float x, float y, float width, float height, int spriteX, int spriteY, int rX, int rY)
    {
        float finalWidth = width / spriteX;
        float finalHeight = height / spriteY;
        x += finalWidth * rX;
        y += finalHeight * rY;

        uvsCache[0] = new Vector2 (x, y + finalHeight);
        uvsCache[1] = new Vector2 (x + finalWidth, y + finalHeight);
        uvsCache[2] = new Vector2 (x, y);
        uvsCache[3] = new Vector2 (x + finalWidth, y);

        sourceMesh.uv = uvsCache;
    }

    /// <summary>
    /// Start must run again after this to pick new UVs and reset scales.
    /// </summary>
    public virtual void Reset()
	{
		timeCounter = 0;
		running = true;
        directional = false;
        pool = false;
        fadeOut = false;
	}

    public virtual void FadeOut()
	{
		timeCounter = 0;
		fadeOut = true;
	}

	public virtual void Stretch(Vector3 scale, Vector3 objectPosition)
	{
		transform.localScale = scale;
	}
}
