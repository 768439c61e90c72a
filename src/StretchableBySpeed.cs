/*
 * Stretches a trail object along one direction while it moves, growing the stretch with the
 * distance it covers each frame and snapping back to its base scale when it stops. The trail is
 * hidden when a Player-tagged collider enters this object's trigger, and Reset on enable clears
 * the accumulated stretch.
 */
using UnityEngine;

public class StretchableBySpeed : MonoBehaviour
{
    public Vector3 scaleDirection;
    public float maxScale;
    public float scaleMultiplier;
    public GameObject trail;
    private float s;
    private Vector3 lastPosition;
    private Vector3 initialScale;
    private Transform trailTransform;
    private float stretch;

    public StretchableBySpeed()
    {
        this.scaleDirection = Vector3.forward;
        this.maxScale = 50f;
        this.scaleMultiplier = 1f;
        return;
    }

    public void Awake()
    {
        this.trailTransform = this.trail.transform;
        this.scaleDirection = this.scaleDirection.normalized;
        // Base scale with its component along the stretch axis removed; the stretch is added back
        // along that axis in Update.
        this.initialScale = Vector3.Exclude(this.scaleDirection, this.trailTransform.localScale);
    }

    public void OnEnable()
    {
        this.Reset();
    }

    public void Update()
    {
        Vector3 position = this.trailTransform.position;
        float speed = Vector3.Distance(position, this.lastPosition) * this.scaleMultiplier;
        // The stretch only grows until Reset; only the displayed value is capped at maxScale.
        this.stretch += speed * Time.deltaTime * 2f;
        this.lastPosition = position;
        this.trailTransform.localScale = this.scaleDirection * Mathf.Clamp(this.stretch, 0f, this.maxScale) + this.initialScale;
        // Movement under 0.01 per frame shows the base scale, but the accumulated stretch is kept
        // for the next moving frame.
        if (speed < 0.01f)
        {
            this.trailTransform.localScale = this.initialScale;
        }
    }

    public void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            this.trail.SetActive(false);
        }
    }

    public void Reset()
    {
        if (this.trailTransform)
        {
            this.stretch = 0f;
            this.trailTransform.localScale = this.initialScale;
            this.lastPosition = this.trailTransform.position;
        }
    }

}
