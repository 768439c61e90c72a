/*
 * Makes an item wander: on Init it snaps to the floor below its placed position and records that
 * as the centre, then alternates between idle pauses of random length between minDelayBetweenWalks
 * and maxDelayBetweenWalks and walks toward random points within walkingRadius of the centre. A
 * target is used only if a downward raycast finds floor under it and a sphere cast along the path
 * hits nothing; otherwise it retries after 0.2 s. The single timer nextMoveTime counts down both
 * the idle pause and the time allowed for a walk. While walking, each step is snapped to the floor
 * and the item yaws toward the target.
 */
using UnityEngine;

public class ItemWalkInsideRadius : Item {
	#region Constants
	public const float ROTATION_SPEED = 180.0f;
	public const float MAX_STARTING_FLOOR_DISTANCE = 3f;
	public const float MAX_WALK_TO_TARGET_FLOOR_DISTANCE = 3f;
	public const float WALK_VALIDATION_SPHERE_CAST_RADIUS = 0.5f;
	private const int SNAP_TO_EVERY_NTH_FRAME = 2;
	#endregion

	#region Public members
	[DataSerializable] protected float walkingRadius;	
	[DataSerializable] protected float walkingSpeed;
	[DataSerializable] protected float minDelayBetweenWalks;
	[DataSerializable] protected float maxDelayBetweenWalks;
	#endregion
	
	#region Protected members
	protected Vector3 startingPosition;
	protected bool walking;
	#endregion

	#region Private members
	private float nextMoveTime;
	private Vector3 nextMoveTarget;
	private int snapToFloorFrame;
	protected bool overPlatform;
	#endregion
	
	////////////////////////////////////////////////////////////////////
	// OnSerialize
	////////////////////////////////////////////////////////////////////
	public override void Serialize(DataSerializer dataSerializer) {
		base.Serialize(dataSerializer);
		dataSerializer.Serialize("walkingRadius",				ref walkingRadius);
		dataSerializer.Serialize("walkingSpeed",				ref walkingSpeed);
		dataSerializer.Serialize("minDelayBetweenWalks",		ref minDelayBetweenWalks);
		dataSerializer.Serialize("maxDelayBetweenWalks",		ref maxDelayBetweenWalks);
	}
	public override void LoadDefaultParameters() {
		base.LoadDefaultParameters();
		// Defaults give a 12-unit radius, 10 units/s and pauses of 1 to 3 s; serialized parameters
		// applied afterwards by the factory replace them.
		walkingRadius			= 12.0f;
		walkingSpeed			= 10.0f;
		minDelayBetweenWalks	= 1.0f;
		maxDelayBetweenWalks	= 3.0f;
	}

	////////////////////////////////////////////////////////////////////
	// OnInit
	////////////////////////////////////////////////////////////////////
	protected override void OnInit() {
		startingPosition = transform.position;
		// Forced snap with a 3-unit reach, so the ray runs from 3 above to 3 below the placed
		// position; if no floor is found the item stays where placed.
		if (SnapToFloor(true, ref startingPosition, MAX_STARTING_FLOOR_DISTANCE)) {
			transform.position = startingPosition;
		}
		
		// Decided once here; it selects which layer mask CanWalkToPosition uses for the rest of
		// the item's life.
		overPlatform = IsOverPlatform();

		nextMoveTime = Random.Range(minDelayBetweenWalks, maxDelayBetweenWalks);
		snapToFloorFrame = 0;
	}

	////////////////////////////////////////////////////////////////////
	// OnReset
	////////////////////////////////////////////////////////////////////
	protected override void OnReset() {
		// Returns to the snapped centre and stops walking; nextMoveTime is kept, so the current
		// countdown continues.
		trans.position	= startingPosition;
		walking			= false;
	}


	////////////////////////////////////////////////////////////////////
	// Update
	////////////////////////////////////////////////////////////////////
	
	public virtual void Update() {
		UpdateWalkInsideRadius();
	}
	
	protected void StopWalking() {
		walking			= false;
		nextMoveTime	= Random.Range(minDelayBetweenWalks, maxDelayBetweenWalks);
	}
	
	protected void UpdateWalkInsideRadius() {
		// Returning before the decrement freezes the timer while paused.
		if (PauseManager.Pause) {
			return;
		}

		nextMoveTime -= Time.deltaTime;
		if (walking) {
			// The walk time budget ran out, so the item stops wherever it is and starts a new idle
			// pause.
			if (nextMoveTime <= 0.0f) {
				walking			= false;
				nextMoveTime	= Random.Range(minDelayBetweenWalks, maxDelayBetweenWalks);
			} else {
				Vector3 dirToTarget	= nextMoveTarget - trans.position;
				// Within 0.01 of the target the item stands still until the budget expires.
				if (dirToTarget.magnitude > 0.01f) {
					Vector3 updatedPosition	= Vector3.MoveTowards(trans.position, nextMoveTarget, Time.deltaTime * walkingSpeed);
					// Unforced snap: on calls that skip the raycast the MoveTowards result is kept
					// as is; if a raycast finds no floor the step is dropped and the item does not
					// move this frame.
					if (SnapToFloor(false, ref updatedPosition)) {
						trans.position	= updatedPosition;
						// Yaw is atan2(x, z), so a target straight along +z gives 0 degrees and
						// one along +x gives 90; the turn is limited to ROTATION_SPEED degrees per
						// second.
						trans.rotation	= MathUtils.RotateTowards(trans.rotation, Quaternion.Euler(0.0f, (Mathf.Atan2(dirToTarget.x, dirToTarget.z) * Mathf.Rad2Deg), 0.0f), Time.deltaTime * ROTATION_SPEED);
					}
				}
			}
		} else if (nextMoveTime <= 0.0f) {
			// Random point in a disc of walkingRadius around the centre, on the horizontal plane.
			Vector2 random2d	= Random.insideUnitCircle * walkingRadius;
			nextMoveTarget		= startingPosition + new Vector3(random2d.x, 0.0f, random2d.y);
			if (SnapToFloor(true, ref nextMoveTarget, MAX_WALK_TO_TARGET_FLOOR_DISTANCE) && CanWalkToPosition(nextMoveTarget)) {
				walking			= true;
				// The walk budget is distance over speed: 6 units at 10 units/s gives 0.6 s.
				nextMoveTime	= (trans.position - nextMoveTarget).magnitude / walkingSpeed;
			} else {
				// Unusable target; a new one is tried after 0.2 s.
				nextMoveTime	= 0.2f;
			}
		}
	}
		
	protected bool SnapToFloor(bool force, ref Vector3 position) {
		// Short 0.2-unit reach, used for small per-step corrections.
		return SnapToFloor(force, ref position, 0.2f);
	}
	
	protected bool CanWalkToPosition(Vector3 nextPosition) {
		int layerMask;
		if (overPlatform) {
			// The mask depends on whether the item started on a platform; the sphere cast ignores
			// layers left out of the mask.
			layerMask = -10241;
		}else {
			layerMask = -2049;
		}
		// Sphere of radius 0.5 swept from the current position to the target; true only when
		// nothing in the mask is hit.
		return !Physics.SphereCast(new Ray(trans.position, (nextPosition - trans.position).normalized), WALK_VALIDATION_SPHERE_CAST_RADIUS, (nextPosition - trans.position).magnitude, layerMask);
	}

	protected bool IsOverPlatform(){
		// Ray from 0.5 above the item down 1.5 units, so it reaches 1 unit below the item.
		return Physics.Raycast(transform.position + Vector3.up * 0.5f, Vector3.down, 1.5f, 8192);
	}

	protected bool SnapToFloor(bool force, ref Vector3 position, float maxDistance) {
		// When not forced, only every SNAP_TO_EVERY_NTH_FRAME-th call raycasts: with 2, counter
		// values 0, 2, 4 cast and 1, 3, 5 return true without touching position.
		if (force || (snapToFloorFrame++ % SNAP_TO_EVERY_NTH_FRAME == 0)) {
			RaycastHit hit;
			// The ray starts maxDistance above the point and runs twice that far down, so floor
			// within maxDistance either side is found.
			if (Physics.Raycast(position + Vector3.up * maxDistance, Vector3.down, out hit, maxDistance * 2.0f, 10240)) {
				position = hit.point;
				return true;
			}
		} else {
			return true;
		}
		return false;
	}
	
	
	public override void OnDrawGizmos() {
	}

	public override void OnDrawGizmosSelected() {
		// Before Init the centre is still zero, so the circle is drawn around the current
		// transform instead.
		if (startingPosition != Vector3.zero) {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(startingPosition, walkingRadius);
		} else {
			Gizmos.color = Color.green;
			Gizmos.DrawWireSphere(transform.position, walkingRadius);
		}
	}
}
