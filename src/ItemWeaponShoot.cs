/*
 * Moves one projectile of a weapon item. Awake records its local position and rotation; Init keeps
 * the collider off and enables the component only when it should spin while idle; Shoot places and
 * orients it, turns on the collider and starts straight-line motion; FixedUpdate advances it until
 * its lifetime ends and then deactivates the object. Reset puts a fired shoot back at its recorded
 * pose, switches the collider off and reactivates the object.
 */
using UnityEngine;

public class ItemWeaponShoot : MonoBehaviour {
	
	// Cache and reset the original state on awake
	private bool		rotateWhenIdle;
	
	private float		speed;
	private float		lifeTime;
	private bool		move;
	private Vector3		rotationSpeed;
	private float		rollRotation;
	private Quaternion	rot;
	
	private Vector3		startingPosition;
	private Quaternion	startingRotation;
	
	// Cache components
	private Transform	trans;
	private Collider	coll;
	
	private float		t;

	////////////////////////////////////////////////////////////////////
	// Awake
	////////////////////////////////////////////////////////////////////
	public void Awake() {
		trans				= transform;
		coll				= collider;

		// The pose from Awake is the resting pose that Reset restores and that Shoot combines with
		// the given rotation.
		startingPosition	= trans.localPosition;
		startingRotation	= trans.localRotation;
	}

	public void Init(bool rotateWhenIdle, Vector3 rotationSpeed) {
		coll.enabled			= false;
		this.rotateWhenIdle		= rotateWhenIdle;
		this.rotationSpeed		= rotationSpeed;
		
		if(rotateWhenIdle) {
			enabled = true;
		}else {
			enabled = false;
		}
	}
	
	public void Shoot(Vector3 pos, Quaternion rot, float speed, Vector3 rotationSpeed, float rollRotation, float lifeTime) {
		trans.localPosition	= pos;
		// Roll about the forward axis is applied on top of the resting rotation combined with the
		// requested rotation.
		trans.localRotation	= Quaternion.AngleAxis(rollRotation, Vector3.forward) * startingRotation * rot;
		
		move				= true;
		this.speed			= speed;
		this.rotationSpeed	= rotationSpeed;
		this.rollRotation	= rollRotation;
		this.lifeTime		= lifeTime;
		
		// Base orientation without roll, reused each frame when spinning about the up axis.
		this.rot			= startingRotation * rot;
		
		t					= 0.0f;
		
		enabled = true;
		coll.enabled = true;
	}

	public void Reset() {
		// Only a shoot that was fired is reset; it is reactivated here because FixedUpdate
		// deactivates it when its lifetime ends.
		if (move) {
			move					= false;
			trans.localPosition		= startingPosition;
			trans.localRotation		= startingRotation;

			if(!rotateWhenIdle) {
				enabled					= false;
			}
			coll.enabled			= false;
			if (!gameObject.activeSelf) {
				gameObject.SetActive(true);
			}
		}
	}

	////////////////////////////////////////////////////////////////////
	// FixedUpdate
	////////////////////////////////////////////////////////////////////
	public void FixedUpdate() {
		if (PauseManager.Pause) {
			return;
		}
		
		if (move) {
			t += Time.deltaTime;
			// Motion is along the parent's local +z regardless of the shoot's own rotation; at
			// speed 80 it moves 80 units per second.
			trans.localPosition	+= Vector3.forward * (Time.deltaTime * speed);
			if (rotationSpeed.y != 0.0f) {
				// Spin angle is elapsed time times rotationSpeed.y degrees, rebuilt each step from
				// rot so error does not build up.
				trans.localRotation	= Quaternion.AngleAxis(rollRotation, Vector3.forward) * Quaternion.AngleAxis(t * rotationSpeed.y, Vector3.up) * rot;
			}

			if (t >= lifeTime) {
				gameObject.SetActive(false);
			}
		} else if (rotateWhenIdle) {
			// Idle spin adds rotationSpeed.y degrees per second about the up axis.
			trans.localRotation	= Quaternion.AngleAxis(rotationSpeed.y * Time.deltaTime, Vector3.up) * trans.localRotation;
		}
	}
}
