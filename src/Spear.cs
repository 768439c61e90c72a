/*
 * Drives a thrown spear. Reset puts it back in an unthrown state: trail off, fixed layer, zero
 * velocities, gravity off, rotation frozen, model rotation restored, and asks its SpearController
 * to restore its parent and local pose. Thrown shows the trail and spins the model; touching a
 * solid collider on one of three fixed layers stops it in place, and HitPlayer parents it to a
 * random ragdoll bone, after which further contacts are ignored.
 */
using UnityEngine;

public class Spear : MonoBehaviour {
	#region Constants
	private const float ROTATION_SPEED = 720.0f;
	#endregion
	
	#region Public members
	public Rigidbody			rb;
	public StretchableBySpeed	spearTrail;
	public Transform			model;
	public Transform			trans;
	#endregion
	
	#region Private members
	private bool hitPlayer;
	private bool rotate;
	private Quaternion startingModelRotation;
	private bool thrown;
	private SpearController spearController;
	#endregion

	
	////////////////////////////////////////////////////////////////////
	// Awake
	////////////////////////////////////////////////////////////////////
	public void Awake() {
		trans	= transform;
		
		if (model) {
			// Resting model rotation, restored on every Reset after the spin has changed it.
			startingModelRotation = model.localRotation;
		}
	}
	
	////////////////////////////////////////////////////////////////////
	// Init
	////////////////////////////////////////////////////////////////////
	public void Init(SpearController spearController) {
		this.spearController = spearController;
		// The controller must be set before Reset so the spear is returned to its starting pose.
		Reset();
	}

	////////////////////////////////////////////////////////////////////
	// Reset
	////////////////////////////////////////////////////////////////////
	public void Reset() {
		if (gameObject == null) {
			return;
		}

		// Reset trail pos
		if (spearTrail) {
			spearTrail.Reset();
			spearTrail.trail.SetActive(false);
		}

		hitPlayer		= false;
		thrown			= false;
		rotate			= false;

		// Set layermask and...
		gameObject.layer		= 15;

		// ...freeze rotation until hit to avoid robot being pushed in Unity5 physics update
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.useGravity = false;
		rb.constraints = RigidbodyConstraints.FreezeRotation;

		if (model) {
			model.localRotation	= startingModelRotation;
		}

		if (spearController) {
			spearController.ResetSpearPosition();
		}
	}
	
	////////////////////////////////////////////////////////////////////
	// OnTriggerEnter
	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter(Collider other) {
		if (hitPlayer) {
			return;
		}
		
		if (!other.isTrigger) {
			// Trigger colliders are ignored; only solid colliders on these three layers stop the
			// spear.
			if (other.gameObject.layer == 0 ||
				other.gameObject.layer == 11 ||
				other.gameObject.layer == 13
				) {
				rb.velocity = Vector3.zero;
				rb.angularVelocity = Vector3.zero;
				rb.useGravity = false;
				rotate = false;
				thrown = false;
				spearTrail.trail.SetActive(false);
				// Once stopped the spear moves to layer 0, leaving the layer it was given on
				// Reset.
				gameObject.layer= 0;
			}
		}
	}

	////////////////////////////////////////////////////////////////////
	// OnCollisionEnter
	////////////////////////////////////////////////////////////////////
	public void OnCollisionEnter(Collision coll) {
		// Physical contacts go through the same checks as trigger contacts.
		OnTriggerEnter(coll.collider);
	}

	////////////////////////////////////////////////////////////////////
	// HitPlayer
	////////////////////////////////////////////////////////////////////
	public void HitPlayer() {
		// Only a spear in flight can stick to the player; the hitPlayer flag then blocks further
		// contact handling.
		if (thrown) {
			hitPlayer	= true;
			rotate		= false;
			
			// Even chance of the head or the spine bone.
			bool head	= Random.value > 0.5f ? true : false;
			
			Transform bone = CharHelper.GetAvatar().ragdoll.FindRagdollBone(head ? "Character1_Head" : "Character1_Spine");
			if (bone) {
				transform.parent		= bone;
				// Parented to the bone at its origin; the spear's world rotation from the throw is
				// kept.
				transform.localPosition	= Vector3.zero;
			} else {
				Debug.Log("No bone found to attach spear.");
			}
			
			spearTrail.trail.SetActive(false);
		}
	}
	
	////////////////////////////////////////////////////////////////////
	// Thrown
	////////////////////////////////////////////////////////////////////
	public void Thrown() {
		if (!thrown) {
			spearTrail.trail.SetActive(true);
			rotate	= true;
			thrown	= true;
		}
	}
	
	////////////////////////////////////////////////////////////////////
	// Update
	////////////////////////////////////////////////////////////////////
	public void Update() {
		if (rotate && model) {
			// Spins the model 720 degrees per second about its local z axis while in flight.
			model.localRotation *= Quaternion.Euler(0.0f, 0.0f, Time.deltaTime * ROTATION_SPEED);
		}
	}
}
