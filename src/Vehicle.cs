using UnityEngine;

/// <summary>
/// Something the avatar rides for a while (jetpack, snowball, bird, snowmobile): it gives its top
/// speed and acceleration, allows or forbids braking, jumping and stomping, and lasts while it has
/// fuel (seconds, more with each shop upgrade of its item) and damage resistance. The avatar puts
/// it on (Avatar.AddVehicle calls AddedToAvatar) and takes it off (RemovedFromAvatar); Unequip
/// ends it.
/// </summary>
public class Vehicle : MonoBehaviour
{
	public VehicleType vehicleType;
	public bool allowBraking = true;
	public bool allowJumping = true;
	public bool allowStomping = true;
	/// <summary>
	/// The avatar flies at a fixed height while riding it (a jetpack holding altitude).
	/// </summary>
	public bool lockPositionY;
	public float baseFuel = 10f;
	public float fuelPerUpgrade = 2f;
	/// <summary>
	/// The shop item whose upgrades add fuel (101 jetpack, 103 snowball, 104 snowmobile); 0 for none.
	/// </summary>
	public int shopItemId;
	public float maxSpeedMultiplier = 1f;
	public float accelerationMultiplier = 1f;
	public Material highQualityMaterial;
	public Renderer[] vehicleRenderers = new Renderer[0];

	[HideInInspector]
	public Avatar avatar;
	[HideInInspector]
	public float fuel;
	[HideInInspector]
	public int damageResistance;

	public bool HasFuel
	{
		get { return fuel > 0f; }
	}

	public bool IsLockedPositionY
	{
		get { return lockPositionY; }
	}

	public virtual int MaxDamageResistance
	{
		get { return 1; }
	}

	public void AddedToAvatar(Avatar avatar)
	{
		this.avatar = avatar;
		fuel = baseFuel;
		int shopItemId = GetShopItemId();
		if (shopItemId > 0)
		{
			fuel += fuelPerUpgrade * MonoBehaviorSingletonCreate<Shop>.Instance.GetItemUpgrades(shopItemId);
		}
		damageResistance = MaxDamageResistance;
		OnAddedToAvatar();
	}

	public void RemovedFromAvatar()
	{
		OnRemovedFromAvatar();
	}

	/// <summary>
	/// A hit the vehicle takes for its rider; at no resistance left it is destroyed.
	/// </summary>
	public void Damage()
	{
		damageResistance--;
		OnVehicleDamaged();
	}

	/// <summary>
	/// Leaves the avatar and is gone.
	/// </summary>
	public virtual void Unequip()
	{
		if (avatar != null && avatar.ActiveVehicle == this)
		{
			avatar.RemoveVehicle();
		}
		OnVehicleDestroyed();
		avatar = null;
		Destroy(gameObject);
	}

	/// <summary>
	/// Burns fuel while ridden, in the modes where vehicles use it up.
	/// </summary>
	public virtual void Update()
	{
		if (avatar != null && !PauseManager.Pause && GameModeManager.VehiclesConsumeFuel())
		{
			fuel -= Time.deltaTime;
		}
	}

	public virtual float GetAvatarMaxSpeed()
	{
		return avatar.attributes.MaxSpeed * avatar.flags.maxSpeedMultiplier * maxSpeedMultiplier;
	}

	public virtual float GetAvatarAcceleration()
	{
		return avatar.attributes.Acceleration * avatar.flags.accelerationMultiplier * accelerationMultiplier;
	}

	/// <summary>
	/// Keeps a loose vehicle from knocking into the player.
	/// </summary>
	public void IgnoreCollisionsWithPlayer()
	{
		PlayerAvatar player = CharHelper.GetAvatar();
		if (player != null && collider != null && player.collider != null)
		{
			Physics.IgnoreCollision(collider, player.collider);
		}
	}

	/// <summary>
	/// The vehicle's materials take the scene's light as the character's do.
	/// </summary>
	public void RegisterUsedMaterialsInLightningManager()
	{
		MonoBehaviorSingleton<LightingManager>.Instance.RegisterCharacterMaterials(vehicleRenderers);
	}

	protected virtual int GetShopItemId()
	{
		return shopItemId;
	}

	protected virtual void OnAddedToAvatar()
	{
	}

	protected virtual void OnRemovedFromAvatar()
	{
	}

	protected virtual void OnVehicleDamaged()
	{
	}

	protected virtual void OnVehicleDestroyed()
	{
	}
}
