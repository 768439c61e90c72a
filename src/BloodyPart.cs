/*
 * When the body hits layer 11 or 13, it takes the next BloodSplat from the cycled pool and places
 * it on the surface beneath the collider's centre. The splat faces along the velocity flattened
 * onto that surface and is sized from the body's bounds.
 */
using UnityEngine;

public class BloodyPart : MonoBehaviour
{
	private Rigidbody rb;
	public float bloodScale = 1f;

	public void Start ()
	{
		if (rigidbody == null)
		{
			Debug.LogWarning("A rigidbody is required for this game object.");
		}
		rb = rigidbody;
	}

	protected void InitializeSplat()
	{
		Vector3 center = rb.collider.bounds.center;
		BloodSplat bloodSplat = MonoBehaviorSingleton<CycledPool<BloodSplat>>.Instance.GetNext();
		RaycastHit hit;
		// Casts from 5 units above the centre straight down, up to 500 units, hitting only layers
		// 11 and 13.
		if (Physics.Raycast(center + Vector3.up * 5f, Vector3.down, out hit, 500.0F, (1 << 11) | (1 << 13)))
		{
            Vector3 dir = Vector3.Exclude(hit.normal, rigidbody.velocity);
            // Speeds along the surface up to 10 give 1, and 25 gives 2.5.
            float scale = Mathf.Max(dir.magnitude, 10) / 10f;
            // Lifts the splat slightly off the surface along the normal.
            bloodSplat.transform.position = hit.point + hit.normal * 0.05f;
            bloodSplat.transform.LookAt(bloodSplat.transform.position + dir, hit.normal);
            float val = Random.Range(0.8f, 1.2f) * scale;
            float s = rigidbody.collider.bounds.extents.magnitude * 2f * val * bloodScale;
            // Start re-randomises the UVs and resets localScale to one, so it must come before
            // Stretch or it would undo the new size.
            bloodSplat.Start();
            bloodSplat.Stretch(new Vector3(s, s, s), bloodSplat.transform.position);
		}
	}


	public void OnCollisionEnter(Collision c)
	{
        if (c.collider.gameObject.layer == 11 ||
            c.collider.gameObject.layer == 13)
		{
			InitializeSplat();
		}
	}
}
