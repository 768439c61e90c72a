/*
 * Makes an activable item fire a fixed set of prepared shoot objects one after another. Init
 * prepares each shoot with the idle rotation setting and rotation speed, activation rewinds the
 * shoot index and the shot timer and dispatches a "traptriggered" mission event, and each active
 * update fires the next shoot once the timer passes zero, with a random roll between
 * shootRandomRollMin and shootRandomRollMax. Each shoot fires once per activation; when all are
 * used the weapon stops firing until it is activated again, and reset returns every shoot to its
 * resting state.
 */
using UnityEngine;

public class ItemWeapon : ItemActivable {
	#region Public members
	public float			timeBetweenShots		= 0.2f;
	public float			shootSpeed				= 80.0f;	// units/s
	public Vector3			shootRotationSpeed		= Vector3.zero;
	public ItemWeaponShoot[]shoots;
	public float			maxShootLifeTime		= 3.0f;
	#endregion
	
	#region Private members
	private int shootIndex;		// ordinal number of the next shoot ready to be shot.
	public Transform shootFrom;
	public float shootRandomRollMin	= 0.0f;
	public float shootRandomRollMax	= 0.0f;
	public bool shootRotationWhenIdle = false;
	
	private float nextShootTime;
	#endregion
	
	
	////////////////////////////////////////////////////////////////////
	// OnInit
	////////////////////////////////////////////////////////////////////
	protected override void OnInit() {
		base.OnInit();

		// Init shoots
		for (int i = 0; i < shoots.Length; ++i) {
			shoots[i].Init(shootRotationWhenIdle, shootRotationSpeed);
		}
	}


	////////////////////////////////////////////////////////////////////
	// OnItemActivableReset
	////////////////////////////////////////////////////////////////////
	protected override void OnItemActivableReset() {
		// Reset shoots
		for (int i = 0; i < shoots.Length; ++i) {
			shoots[i].Reset();
		}
	}
	
	////////////////////////////////////////////////////////////////////
	// OnItemActivated
	////////////////////////////////////////////////////////////////////
	protected override void OnItemActivated() {
		shootIndex		= 0;
		MissionEventFactory.DispatchMissionEvent("traptriggered", 1);
		// The timer starts at a full interval, so the first shot comes one interval after
		// activation; with 0.2 s and three shoots they fire at about 0.2, 0.4 and 0.6 s.
		nextShootTime	= timeBetweenShots;
	}


	////////////////////////////////////////////////////////////////////
	// OnItemActivableUpdate
	////////////////////////////////////////////////////////////////////
	protected override void OnItemActivableUpdate() {
		if (PauseManager.Pause) {
			return;
		}
		
		if (itemActive && shootIndex < shoots.Length) {
			nextShootTime -= Time.deltaTime;
			
			// Strictly below zero, and the timer is reset to a full interval rather than carrying
			// over the overshoot.
			if (nextShootTime < 0) {
				nextShootTime	= timeBetweenShots;
				float rndRoll	= Random.Range(shootRandomRollMin, shootRandomRollMax);
				// The shoot is placed at shootFrom's local pose, so shootFrom and the shoots are
				// expected to share the same parent space.
				shoots[shootIndex].Shoot(shootFrom.localPosition, shootFrom.localRotation, shootSpeed, shootRotationSpeed, rndRoll, maxShootLifeTime);
				OnShoot(shoots[shootIndex]);
				// next shoot please
				shootIndex++;
			}
		}
	}
	
	/// <summary>
	/// Hook for subclasses, called right after each shot with the shoot just fired.
	/// </summary>
	protected virtual void OnShoot(ItemWeaponShoot shoot) {
	}
}
