/*
 * A streak-shaped splat built from start, middle and end quads. Start gives each piece its own
 * 0.25-high atlas row in the same random column. Update fades only alpha, on all three meshes.
 * Stretch either lays the pieces out as a long streak toward objectPosition or scales the whole
 * splat with depth reduced to a third. Base Start is not called, so directional, pool and the
 * inherited mesh have no effect here.
 */
using UnityEngine;

public class StretchableBloodSplat : BloodSplat
{

    public GameObject startObject;
    public GameObject midObject;
    public GameObject endObject;
    private Mesh startMesh;
    private Mesh midMesh;
    private Mesh endMesh;

	public override void Start () {
        if (!ConfigParams.Instance.UseGore())
        {
            foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
                renderer.enabled = false;
        }
        startMesh = startObject.GetComponent<MeshFilter>().mesh;
        midMesh = midObject.GetComponent<MeshFilter>().mesh;
        endMesh = endObject.GetComponent<MeshFilter>().mesh;

        // One shared column keeps the three pieces from the same atlas variant.
        int random = Random.Range(0, 2);
    
        // Rows start at V 0.75, 0.5 and 0.25. With random set to 1, each piece spans U 0.25–0.5.
        RandomizeUVs(startMesh, 0,    .750f,  .5f, .25f, 2,1, random,0);
        RandomizeUVs(midMesh,   0f,   .5f,     .5f, .25f, 2,1, random,0);
        RandomizeUVs(endMesh,   0,    .25f,   .5f, .25f, 2,1, random,0);
    }

	public override void Reset()
	{
		base.Reset();

        // Undoes the middle stretch applied by Stretch, though piece positions stay as they were.
        midObject.transform.localScale = Vector3.one;
	}
	
	public override void Update () {
        
        timeCounter += Time.deltaTime;

        if (timeCounter <= (fadeOut ? fadeOutLength : fadeInLength) && running)
        {
            float val = Mathf.Clamp01(timeCounter / (fadeOut ? fadeOutLength : fadeInLength));
            // Unlike the base class, fade-in also uses the curve for alpha and leaves scale
            // unchanged.
            float curveVal = fadeOut ? 1 - fadeCurve.Evaluate(val) : fadeCurve.Evaluate(val);
            // create the color structure
            Color32 fadeColor = new Color32 (255, 255, 255, (byte)Mathf.RoundToInt(curveVal * 255));

            for (int i = 0; i < VERTEX_COUNT; ++i)
            {
                colorsCache[i] = fadeColor;
            }
            startMesh.colors32 = colorsCache;
            midMesh.colors32 = colorsCache;
            endMesh.colors32 = colorsCache;
        }
        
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

	public override void Stretch(Vector3 scale, Vector3 objectPosition)
	{
		// Streak layout applies only when depth exceeds three times width.
		if(scale.z > scale.x*3)
		{
			// Converts world distance into local units. For example, 12 units at localScale.z 1
			// puts the middle at z 6 with depth 4, and the end at z 11.
			float dist = Vector3.Distance(objectPosition, transform.position)/transform.localScale.z;
			midObject.transform.localPosition = Vector3.forward * dist /2;
			midObject.transform.localScale = new Vector3(1,1,(dist-4)/2 );
			endObject.transform.localPosition = Vector3.forward * (dist - 1);
		}
		else
		{
            // For example, scale (3, 3, 3) becomes (3, 3, 1).
            transform.localScale = Vector3.Scale(scale, new Vector3(1f, 1f, 1f / 3));
		}
	}
}
