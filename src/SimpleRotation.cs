/*
 * Spins the object around rotationVector at a rate set by velocity, optionally on top of the local
 * rotation it had at start.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
    public float velocity;
    public Vector3 rotationVector;
    public bool mantainOriginalRotation;
    private Transform trans;
    private Quaternion originalRotation;

    public SimpleRotation()
    {
        return;
    }

    private void Start()
    {
        this.trans = this.transform;
        this.originalRotation = this.trans.localRotation;
    }

    private void Update()
    {
        // The angle comes from total elapsed time rather than adding up per frame, so velocity 10
        // at 3 seconds gives 30 times rotationVector, in degrees.
        Quaternion spin = Quaternion.Euler(this.rotationVector * this.velocity * Time.time);
        if (this.mantainOriginalRotation)
        {
            this.trans.localRotation = this.originalRotation * spin;
        }
        else
        {
            this.trans.localRotation = spin;
        }
    }

}
