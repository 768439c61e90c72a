using UnityEngine;

/// <summary>
/// The avatar's per-run state: what it touched this step, its timers and the run's counters.
/// Reset clears it at the start of each run; the hit flags are cleared by the actions that use
/// them.
/// </summary>
public class AvatarFlags : MonoBehaviour
{
	// Hits reported by the track, items and the engine's contacts; the events read them.
	public bool dead;
	public AvatarDeathType deathType = AvatarDeathType.None;
	public bool hitWall;
	public bool railHit;
	public Rail rail;
	public bool railEnded;
	public bool touchedByAcid;
	public bool touchedByLava;
	public bool warpHit;
	public bool exitWarp;
	public bool acceleratorHit;
	public bool portalEnterHit;
	public bool portalExitHit;
	public bool vehicleHit;
	public VehicleType vehicleHitVehicleType;
	public bool versusEndHit;
	public bool resurrected;
	/// <summary>
	/// The last life was lost and the run ended; a respawn now is a resurrect.
	/// </summary>
	public bool waitingResurrect;

	public float sideImpactSpeed;
	public float sideImpactInvulnerabilityTime;
	public float lastJumpStartButtonPressedTime = -1f;
	public float lastOnFloorTime;
	public float floorImpactSpeed;
	public float brakingDirection;
	public float deathCamVerticalInitialDistance;

	// Boosts: warp and accelerator last for a time at a set speed.
	public float warpDuration;
	public float warpSpeed;
	public bool warpEarlyStart;
	public float warpTime;
	public float acceleratorDuration;
	public float acceleratorSpeed;
	public float acceleratorTime;
	public float nitroFuel;
	public float maxSpeedMultiplier = 1f;
	public float accelerationMultiplier = 1f;

	// The run's counters.
	public int score;
	public float scoreDistance;
	public int collectedCoins;
	public int collectedBucks;
	public int collectedMysteryBoxes;
	public int usedShieldsSinceLastDead = 1;
	public int numberOfUsedResurrects;
	public long versusEndHitRaceTimeMs;
	public float airTime;
	public float sprintingTimer;
	public float travelledDistance;
	public float travelledDistancePartial;
	public float travelledDistanceSinceLastAccident;
	public float travelledDistanceSinceLastAccidentPartial;
	public float sprintingDistance;
	public float sprintingDistancePartial;
	public float grindDistance;
	public float grindDistancePartial;
	public float reaperCloseDistance;
	public float reaperCloseDistancePartial;
	public float vehicleDistance;
	public float vehicleDistancePartial;
	/// <summary>
	/// Whole seconds already sent to the missions as time events.
	/// </summary>
	public int airTimeSent, survivedTimeSent, adrenalineTimeSent;

	public void Reset()
	{
		dead = false;
		deathType = AvatarDeathType.None;
		hitWall = railHit = touchedByAcid = touchedByLava = false;
		rail = null;
		railEnded = false;
		warpHit = exitWarp = acceleratorHit = portalEnterHit = portalExitHit = false;
		vehicleHit = false;
		vehicleHitVehicleType = VehicleType.None;
		versusEndHit = false;
		resurrected = false;
		waitingResurrect = false;

		sideImpactSpeed = 0f;
		sideImpactInvulnerabilityTime = 0f;
		lastJumpStartButtonPressedTime = -1f;
		lastOnFloorTime = Time.time;
		floorImpactSpeed = 0f;
		brakingDirection = 0f;
		deathCamVerticalInitialDistance = 0f;

		warpDuration = warpSpeed = warpTime = 0f;
		warpEarlyStart = false;
		acceleratorDuration = acceleratorSpeed = acceleratorTime = 0f;
		nitroFuel = 0f;
		maxSpeedMultiplier = 1f;
		accelerationMultiplier = 1f;

		score = 0;
		scoreDistance = 0f;
		collectedCoins = collectedBucks = collectedMysteryBoxes = 0;
		usedShieldsSinceLastDead = 1;
		numberOfUsedResurrects = 0;
		versusEndHitRaceTimeMs = 0;
		airTime = sprintingTimer = 0f;
		travelledDistance = travelledDistancePartial = 0f;
		travelledDistanceSinceLastAccident = travelledDistanceSinceLastAccidentPartial = 0f;
		sprintingDistance = sprintingDistancePartial = 0f;
		grindDistance = grindDistancePartial = 0f;
		reaperCloseDistance = reaperCloseDistancePartial = 0f;
		vehicleDistance = vehicleDistancePartial = 0f;
		airTimeSent = survivedTimeSent = adrenalineTimeSent = 0;
	}

	/// <summary>
	/// A warp boost: the WARP action runs at the given speed for the given seconds.
	/// </summary>
	public void WarpHit(float duration, float speed, bool earlyStart)
	{
		warpHit = true;
		warpDuration = duration;
		warpSpeed = speed;
		warpEarlyStart = earlyStart;
	}

	/// <summary>
	/// A vehicle pick-up: the state machine moves into the vehicle's state on its next step.
	/// </summary>
	public void VehicleHit(VehicleType vehicleType)
	{
		vehicleHit = true;
		vehicleHitVehicleType = vehicleType;
	}

	/// <summary>
	/// An accelerator pad: the ACCELERATOR action runs at the given speed for the given seconds.
	/// </summary>
	public void AcceleratorHit(float duration, float speed)
	{
		acceleratorHit = true;
		acceleratorDuration = duration;
		acceleratorSpeed = speed;
	}

	/// <summary>
	/// Timers that run on their own, once per fixed step.
	/// </summary>
	public void UpdateTimers(float dt)
	{
		if (sideImpactInvulnerabilityTime > 0f)
		{
			sideImpactInvulnerabilityTime -= dt;
		}
	}
}
