using UnityEngine;

#pragma warning disable 618

/// <summary>
/// An powerup that the player can grab to switch to a different vehicle for a limited time.
/// </summary>
public class PowerUpVehicle : PowerUp 
{
	//--------------------------------------------------------------------------------------------------//
	// PUBLIC ATTRIBUTES																				//
	//--------------------------------------------------------------------------------------------------//

	/// <summary>
	/// The vehicle to equip when the player grabs this powerup.
	/// </summary>
	public VehicleType vehicleTypeToEquip;

	/// <summary>
	/// Used to prevent any visible model from appearing. Used as a hack to remove shadows when the mystery event is in effect.
	/// </summary>
	public bool dontLoadModel = false;

	/// <summary>
	/// Path to the prefab to load.
	/// </summary>
	protected string path;

	/// <summary>
	/// The base class initialises first, and then the display model is built.
	/// </summary>
	protected override void OnInit()
	{
		base.OnInit();
		LoadSelectedVehicleMesh();
	}
	
	/// <summary>
	/// Loads the mesh to be used for the player vehicle.
	/// </summary>
	protected void LoadSelectedVehicleMesh()
	{
        // Clone object
		if(!dontLoadModel)
		{
			// The model is rebuilt only when the resolved path differs from the one last loaded,
			// so calling this again for the same vehicle does not stack a second clone. A null
			// oldpath means nothing has been loaded yet.
			string oldpath = path;
        path = PowerUpManager.Instance.GetVehiclePath(vehicleTypeToEquip);
        Texture texture = PowerUpManager.Instance.GetVehicleSkin(vehicleTypeToEquip);
			
		if(oldpath == null || path != oldpath)
		{
        // Resources.Load returns null when no prefab exists at the path; that case falls through
        // to the warning.
        GameObject clonedObject = Resources.Load(path) as GameObject;

        if (clonedObject != null)
        {
            // The clone is for display only. Physics, collider and vehicle behaviour are stripped
            // so it cannot collide or drive; the powerup's own collider still handles the pickup.
            // Destroy takes effect at the end of the frame.
            GameObject vehicle = Instantiate(clonedObject) as GameObject;

            // Remove components
            if (vehicle.rigidbody)
            {
                Destroy(vehicle.rigidbody);
            }
            if (vehicle.collider)
            {
                Destroy(vehicle.collider);
            }
            if (vehicle.GetComponent<Vehicle>())
            {
                Destroy(vehicle.GetComponent<Vehicle>());
            }
            if (vehicle.GetComponent<VehicleSnowball>())
            {
                Destroy(vehicle.GetComponent<VehicleSnowball>());
            }

            // Remove lights
            Light[] lights = vehicle.gameObject.GetComponentsInChildren<Light>(true);

            foreach (Light light in lights)
            {
                Destroy(light.gameObject);
            }

			// Remove trails for snowmobile and snowball
			if (vehicleTypeToEquip == VehicleType.Snowmobile ||
				vehicleTypeToEquip == VehicleType.Snowball) 
			{
				VehicleTrailTarget[] trails = vehicle.GetComponentsInChildren<VehicleTrailTarget>(true);

				foreach (VehicleTrailTarget trail in trails)
				{
					Destroy(trail);
				}
			}

            // Hide renderer
            Renderer[] allRenderers = rotateTransform.gameObject.GetComponentsInChildren<Renderer>(true);

            // This runs before the clone is parented to rotateTransform, so only the models
            // already under it are hidden and the clone stays visible.
            foreach (Renderer r in allRenderers)
            {
                r.enabled = false;
            }

            // Re-parent
            vehicle.transform.parent = rotateTransform;
            vehicle.transform.localPosition = Vector3.zero;
            vehicle.transform.localRotation = Quaternion.identity;
            vehicle.transform.localScale = Vector3.one * 0.9f;

			// A null texture leaves the prefab's own materials in place.
			if (texture)
			{
				CharBuilder.RecursiveReskin(vehicle.transform, texture, false);
			}
        }
        else
        {
            Debug.LogWarning("Could not load vehicle prefab " + vehicleTypeToEquip + " for powerup, in path '" + path + "', switching to default");
			}
		}
		}
	}

	/// <summary>
	/// Raises the hit by avatar event.
	/// </summary>
	/// <param name="avatar">Avatar.</param>
	/// <param name="collider">Collider.</param>
	protected override void OnHitByAvatar(Avatar avatar, Collider collider)
	{
		// A Jetpack pickup is always taken. From no vehicle or a jetpack, any pickup is taken.
		// From a snowmobile, only Bird or Snowmobile is taken. Any other combination leaves the
		// powerup active and does nothing.
		if (avatar.ActiveVehicleType == VehicleType.None || avatar.ActiveVehicleType == VehicleType.Jetpack ||
			(avatar.ActiveVehicleType == VehicleType.Snowmobile && vehicleTypeToEquip == VehicleType.Bird) ||
			(avatar.ActiveVehicleType == VehicleType.Snowmobile && vehicleTypeToEquip == VehicleType.Snowmobile) ||
			vehicleTypeToEquip == VehicleType.Jetpack)
		{
			gameObject.SetActive(false);
            avatar.flags.VehicleHit(vehicleTypeToEquip);
			GameEventDispatcher.Dispatch(this, new ItemCollectedEvent(this, tag));
		}
    }

}
