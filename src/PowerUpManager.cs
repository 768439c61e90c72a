using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This is responsible to place powerups in the game.
/// </summary>
public class PowerUpManager : MonoBehaviorSingleton<PowerUpManager>
{
	//--------------------------------------------------------------------------------------------------//
	// PUBLIC ATTRIBUTES																				//
	//--------------------------------------------------------------------------------------------------//

	/// <summary>
	/// The time that should elapse before spawning another powerup.
	/// </summary>
    public float minTimeBetweenPowerups;

	/// <summary>
	/// The maximum time that should elapse before spawning another powerup.
	/// </summary>
    public float maxTimeBetweenPowerups;

	/// <summary>
	/// The distance the player should have walked before spawning another powerup.
	/// </summary>
    public float minDistanceBetweenPowerups;

	/// <summary>
	/// Once the newest chunk is more than this far past the last spawn, a powerup is placed
	/// whatever the timer says.
	/// </summary>
	public float maxDistanceBetweenPowerups;
		
	/// <summary>
	/// Timestamp for the programmed time of the next powerup in game time.
	/// </summary>
	private float nextPowerUpTime;

	/// <summary>
	/// The last position where a powerup was put.
	/// </summary>
    private float lastPowerUpDistance;

	/// <summary>
	/// The last track chunk where a powerup was placed.
	/// </summary>
    private TrackChunkBehavior lastPowerUpTrackChunkBehavior;

	/// <summary>
	/// The random number generator.
	/// </summary>
    private RandomGenerator rnd = new RandomGenerator();

	/// <summary>
	/// The random number generator.
	/// </summary>
	private RandomGenerator rndItemIds = new RandomGenerator();

	/// <summary>
	/// Vehicle powerup paths.
	/// </summary>
	private Dictionary<VehicleType, string> vehiclePowerupPaths;
	/// <summary>
	/// Vehicle powerup skins
	/// </summary>
	private Dictionary<VehicleType, Texture> vehiclePowerupSkins;

	/// <summary>
	/// Init this instance.
	/// </summary>
	protected override void Initialize()
    {
		// These must exist before Reset, which writes into them.
		vehiclePowerupPaths = new Dictionary<VehicleType, string>();
		vehiclePowerupSkins = new Dictionary<VehicleType, Texture>();

        // Clock ticks are cast to int, which keeps the low 32 bits. The second seed is divided by
        // 1000 so the two generators do not share a seed.
        rnd.Init((int)(DateTime.Now.Ticks));
		rndItemIds.Init((int)(DateTime.Now.Ticks) / 1000);
        Reset();
    }

	//--------------------------------------------------------------------------------------------------//
	// PUBLIC METHODS																					//
	//--------------------------------------------------------------------------------------------------//

	/// <summary>
	/// This method is called once per frame. Evaluates spawning conditions and evetually calls AddPowerUp when needed.
	/// </summary>
    public void Update()
    {
        // While any of these conditions fails, the timer is frozen and the distance baseline is
        // not updated.
        if (!PauseManager.Pause && GameModeManager.AllowVehicles() && MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior() != null && !MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal)
        {
			// only allow vehicles for mobs when there is not vehicle already required
			if(GameModeManager.GetMode() != GameMode.Mob ||
			   MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle == BeldeToVehicleType.NORMAL)
			{
		// During the tutorial no powerup is placed. The distance baseline follows the newest
		// chunk, so counting starts from where the tutorial ends rather than from zero.
		if (!MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive)
		{
                float nextDistancePosToAdd = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior().chunk.absoluteDistance;

                nextPowerUpTime -= Time.deltaTime;

                // At most one powerup is placed per chunk. A new attempt happens only after the
                // track adds a chunk different from the one last used.
                if (lastPowerUpTrackChunkBehavior != MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior())
                {
                    // A powerup is placed when the timer has run out and the chunk is at least
                    // minDistanceBetweenPowerups past the last spawn, or whenever it is more than
                    // maxDistanceBetweenPowerups past it. Example: last = 100, min = 50, max =
                    // 300. A chunk at 200 with the timer expired spawns one, a chunk at 401 always
                    // does, and one at 120 does not.
                    bool addNewPowerUp = (nextPowerUpTime<0 && nextDistancePosToAdd >= lastPowerUpDistance + minDistanceBetweenPowerups) || nextDistancePosToAdd>(lastPowerUpDistance+maxDistanceBetweenPowerups);

                    if (addNewPowerUp)
                    {
                        // Timer, distance and chunk advance only on success. After a refusal, the
                        // same chunk is retried next frame with a fresh random pick.
                        if (AddPowerUp())
                        {
                            lastPowerUpTrackChunkBehavior = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior();
                            nextPowerUpTime = rnd.Range(minTimeBetweenPowerups, maxTimeBetweenPowerups);
									lastPowerUpDistance = nextDistancePosToAdd;
            }
        }
    }
                }
		else
		{
					// Keeps the baseline on the newest chunk while the tutorial runs.
					lastPowerUpDistance = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior().chunk.absoluteDistance;
    }
    }
    }
    }
	/// <summary>
	/// Adds a powerup in the currently active track path at the current position that the player would reach in next frame.
	/// </summary>
	/// <returns><c>true</c>, if the powerup was successfully added so we can increase the counter for the next powerup in <c>Update()</c> successively, <c>false</c> otherwise and Update will check condition for spawning again until it succeeds.</returns>
	private bool AddPowerUp()
    {
        Vector3 position;
        Quaternion rotation;
        TrackChunkBehavior behavior;

        if (GetValidRandomPowerUpPosition(out position, out rotation, out behavior))
        {
            // Create item gameobject
			string itemId = MonoBehaviorSingleton<ItemFactory>.Instance.powerups[rndItemIds.Range(0,MonoBehaviorSingleton<ItemFactory>.Instance.powerups.Length)].GetComponent<PowerUp>().itemId;
			// The item is picked from every powerup the factory holds. A Bird in IcyCaves returns
			// false before anything is created, so Update retries.
			if(DefaultTrackGenerator.Instance.ActiveLocation == LocationType.IcyCaves && itemId == "powerupBird")
			{
				// don't allow bird powerup in the caves, since there are no platforms for bird to land
				return false;
			}
			PowerUp powerupInstance = (PowerUp) MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem(itemId, position, rotation, Vector3.one,
			                                                                                            false, null, null, true, null);

            // True is returned in every case except the cave Bird refusal, including when no
            // position is found or creation yields null.
            if (powerupInstance)
            {
				// add the instance to the track chunk
				behavior.AddGameObject(powerupInstance.gameObject);
		}
	}
		return true;
	}

	/// <summary>
	/// Finds a valid random position for a powerup.
	/// </summary>
	/// <returns><c>true</c>, if an appropriate random position was found, <c>false</c> if no position could be generated from criteria provided. For instance, if the obstacle is dynamic and there is no more room left in the given chunk.</returns>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Rotation.</param>
	private bool GetValidRandomPowerUpPosition(out Vector3 position, out Quaternion rotation, out TrackChunkBehavior chunkBehavior)
    {
        position = Vector3.zero;
        rotation = Quaternion.identity;
        chunkBehavior = null;

		// Always the newest chunk on the current path. This fails only when the path has no chunk.
		chunkBehavior = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetLastChunkBehavior();

        if (chunkBehavior != null)
        {
			TrackChunk trackChunkToUse = chunkBehavior.chunk;
			// calculate position where avatar will hit the powerup
			MonoBehaviorSingleton<TrackManager>.Instance.GetStartPosition(trackChunkToUse, out position, out rotation);
            return true;
            }

        return false;
        }
	
	/// <summary>
	/// Gets the path to the vehicle prefab.
	/// </summary>
	/// <returns>The vehicle path.</returns>
	/// <param name="type">Type.</param>
	public string GetVehiclePath(VehicleType type)
	{
		// Reset fills only Jetpack, Snowmobile, Snowball and Bird, so any other type gives null
		// here.
		if (vehiclePowerupPaths.ContainsKey(type))
		{
			return vehiclePowerupPaths[type];
		}

		return null;
	}

	/// <summary>
	/// Gets the skin to the vehicle prefab.
	/// </summary>
	/// <returns>The vehicle path.</returns>
	/// <param name="type">Type.</param>
	public Texture GetVehicleSkin(VehicleType type)
	{
		// The stored value can itself be null when no skin texture is selected for that accessory.
		if (vehiclePowerupSkins.ContainsKey(type))
		{
			return vehiclePowerupSkins[type];
		}
		
		return null;
	}

    /// <summary>
    /// Called from Initialize and again later. It re-reads paths and the currently selected skins,
    /// so a skin changed since the last call is used by later pickups.
    /// </summary>
    public void Reset()
    {
        // The first powerup waits a random time in [min, max] before the timer allows it.
        nextPowerUpTime = rnd.Range(minTimeBetweenPowerups, maxTimeBetweenPowerups);
        lastPowerUpDistance = 0f;
        lastPowerUpTrackChunkBehavior = null;
		
		vehiclePowerupPaths[VehicleType.Jetpack] = VehicleFactory.Instance.GetVehiclePath(VehicleType.Jetpack);
		vehiclePowerupPaths[VehicleType.Snowmobile] = VehicleFactory.Instance.GetVehiclePath(VehicleType.Snowmobile);
		vehiclePowerupPaths[VehicleType.Snowball] = VehicleFactory.Instance.GetVehiclePath(VehicleType.Snowball);
        vehiclePowerupPaths[VehicleType.Bird] = VehicleFactory.Instance.GetVehiclePath(VehicleType.Bird);
		
		vehiclePowerupSkins[VehicleType.Jetpack] = AccessoryManager.Instance.GetSelectedAccessorySkinTexture(VehicleFactory.GetVehicleAccesoryType(VehicleType.Jetpack));
		vehiclePowerupSkins[VehicleType.Snowmobile] = AccessoryManager.Instance.GetSelectedAccessorySkinTexture(VehicleFactory.GetVehicleAccesoryType(VehicleType.Snowmobile));
		vehiclePowerupSkins[VehicleType.Snowball] = AccessoryManager.Instance.GetSelectedAccessorySkinTexture(VehicleFactory.GetVehicleAccesoryType(VehicleType.Snowball));
		vehiclePowerupSkins[VehicleType.Bird] = AccessoryManager.Instance.GetSelectedAccessorySkinTexture(VehicleFactory.GetVehicleAccesoryType(VehicleType.Bird));
    }
}
