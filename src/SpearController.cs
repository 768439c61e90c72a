/*
 * Owns one spear and throws it at an avatar. Awake records the spear's parent and local pose,
 * which ResetSpearPosition restores when the spear resets. ThrowSpear predicts where the avatar
 * will be when a spear moving at spearSpeed can reach it, may add an error scaled by the current
 * difficulty's precision, detaches the spear, aims it and sets its rigidbody velocity.
 */
using UnityEngine;

public class SpearController : MonoBehaviour {
	
	#region Public members
	public Spear	spear;
	public Rigidbody spearRigidBody;

	public float	spearSpeed = 45.0f;				// Real spear speed
	#endregion

	private Transform spearParent;
	private Vector3 spearStartPosition;
	private Quaternion spearStartRotation;
	private float throwingDistanceWithNoise;
	
	////////////////////////////////////////////////////////////////////
	// Awake
	////////////////////////////////////////////////////////////////////
	public void Awake() {
		spearParent			= spear.transform.parent;
		spearStartPosition	= spear.transform.localPosition;
		spearStartRotation	= spear.transform.localRotation;	
	}
	
	////////////////////////////////////////////////////////////////////
	// Init
	////////////////////////////////////////////////////////////////////
	public void Init() {	
		spear.Init(this);
	}

	////////////////////////////////////////////////////////////////////
	// Reset
	////////////////////////////////////////////////////////////////////
	public void Reset() {
		spear.Reset();
	}
	
	
	public void ThrowSpear(Avatar toAvatar) {
		Vector3 avatarPosition	= toAvatar.trans.position;
		// The avatar's velocity is estimated as the forward direction of the waypoint below it
		// times its current speed.
		Vector3 velocity		= (toAvatar.physics.lastChunkBelowHitInfo.waypoint.forward * toAvatar.physics.GetSpeed());
		Vector3 from			= transform.position;
		Vector3 target;
		
		// When no intercept point is found the spear is not thrown.
		if (MathUtils.CalculateIntersection(from, avatarPosition, velocity, spearSpeed, out target)) {
			// Introduce some error to target to decrease the difficulty
			DifficultyByDistance dif = MonoBehaviorSingleton<DifficultyParameters>.Instance.GetDifficultyByDistance();
			float precision = 1.0f;
			if(dif != null) {
				// Precision is a percentage: 80 gives 0.8; with no difficulty data it stays 1 and
				// the aim is always exact.
				precision = (float)dif.trapShootPrecision / 100.0f;
			}

			if(Random.value > precision) {
				// With precision 0.8 a miss happens about 20% of the time, shifting the target up
				// to 1.2 units horizontally and exactly 1 unit up or down.
				Vector2 rnd2d	= Random.insideUnitCircle * 6.0f * (1.0f - precision);
				float offsetY	= Random.value > 0.5f ? 1.0f : -1.0f;
				target			+= new Vector3(rnd2d.x, offsetY, rnd2d.y);
			}

			// Detached first so LookAt and the velocity work in world space rather than relative
			// to the old parent.
			spear.transform.parent	= null;
			spear.transform.LookAt(target);
			
			spearRigidBody.velocity = spear.transform.forward * spearSpeed;
			// Angular velocity is in radians per second about world z.
			spearRigidBody.angularVelocity = new Vector3(0, 0, 20);
			spear.Thrown();
		}
	}
	
	////////////////////////////////////////////////////////////////////
	// ResetSpearPosition
	////////////////////////////////////////////////////////////////////
	public void ResetSpearPosition() {
		spear.trans.parent			= spearParent;
		spear.trans.localPosition	= spearStartPosition;
		spear.trans.localRotation	= spearStartRotation;
	}
}
