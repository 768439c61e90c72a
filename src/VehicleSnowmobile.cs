/*
 * Snowmobile vehicle ridden by the avatar. While it is mounted, Update scrolls the tracks texture,
 * turns the effects container off on takeoff and back on at landing with a snow splash, and spins
 * the wheels at a smoothed rate that drops in the air and stops while waiting for a versus start.
 * Unequip either ejects the sled as a loose physics body, which Update destroys with an explosion
 * after autoDestroyTime seconds, or blows it up at once through the base Unequip. Nitro fuel
 * blocks side-impact damage and switches the avatar to nitro speed and acceleration.
 */
using UnityEngine;

public class VehicleSnowmobile : Vehicle
{
	public GameObject fxContainer;
	public Material tracksMaterial;
	public Transform[] wheels;
	public SnowmobileLight frontLight;
	
	private float rotationVelocity;
	private float rotationAcceleration;
	/// <summary>
	/// Set on ejection; switches Update from riding animation to the auto-destroy countdown.
	/// </summary>
	private bool unequiped;
	/// <summary>
	/// Seconds accumulated since ejection, compared with autoDestroyTime.
	/// </summary>
	private float destroyTime;

	public float autoDestroyTime = 5f;

	public float sideImpactInvulnerabilityTime = 0.5f;

	public Vector3 rotationAxis = Vector3.forward;

	public float wheelAngularVelocityMultiplier = 1f;
	
	/// <summary>
	/// Upgrades of shop item 104 (the id GetShopItemId returns) plus one plus the shop's snowmobile
	/// addition; for example, 2 upgrades and no addition give 3.
	/// </summary>
	public override int MaxDamageResistance
	{
		get
		{
			int snowmobileAddition = MonoBehaviorSingletonCreate<Shop>.Instance.GetSnowmobileAddition();
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItemUpgrades(104) + 1 + snowmobileAddition;
		}
	}

	protected override void OnAddedToAvatar()
	{
		avatar.HideSnowboard();
		if (avatar.IsPlayer)
		{
			MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_VEHICLE_SNOWMOBILE_EQUIP);
		}
		if (tracksMaterial)
		{
			// Replaces the field with an instance from MaterialInstancePool, which the offset
			// animation then writes to.
			tracksMaterial = MonoBehaviorSingletonCreate<MaterialInstancePool>.Instance.GetMaterialInstance(tracksMaterial);
		}
		// The front light is turned on only for the player and only with high-quality shading; in
		// every other case it is turned off.
		if (QualityManager.HasHighQualityShading() && frontLight && avatar.IsPlayer)
		{
			frontLight.gameObject.SetActive(true);
		}
		else if (frontLight)
		{
			frontLight.gameObject.SetActive(false);
		}
	}

	protected override void OnVehicleDestroyed()
	{
		if (tracksMaterial)
		{
			tracksMaterial.SetTextureOffset("_MainTex", Vector2.zero);
		}
	}
	
	protected override void OnRemovedFromAvatar()
	{
		avatar.ShowSnowboard();
		if (avatar.IsPlayer)
		{
			MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_VEHICLE_SNOWMOBILE_IMPACT);
		}
	}

	protected override void OnVehicleDamaged()
	{
		if (avatar.IsPlayer)
		{
			MonoBehaviorSingleton<SoundManager>.Instance.PlayFx<SndIdInGame>(SndIdInGame.SND_VEHICLE_SNOWMOBILE_IMPACT);
		}
	}

	public void UpdateSnowmobile(float dt)
	{
	}

	public override void Unequip()
	{
		if (gameObject)
		{
			if (QualityManager.HasHighQualityShading() && frontLight)
			{
				OccusionByCaves component = frontLight.GetComponent<OccusionByCaves>();
				component.enabled = false;
			}
			// With resistance left, it detaches, becomes a non-kinematic physics body on layer 0
			// and is marked for auto-destroy; otherwise it explodes, shakes the camera and falls
			// back to the base Unequip.
			if (damageResistance > 0)
			{
				base.transform.parent = null;
				base.collider.enabled = true;
				base.rigidbody.isKinematic = false;
				gameObject.layer = 0;
				unequiped = true;
				if (avatar != null)
				{
					// Keeps the avatar's horizontal velocity but clamps the upward part to zero:
					// (10, 4, 20) becomes (10, 0, 20), while (10, -3, 20) stays the same.
					base.rigidbody.velocity = new Vector3(avatar.physics.velocity.x, Mathf.Min(avatar.physics.velocity.y, 0f), avatar.physics.velocity.z);
					RemovedFromAvatar();
					MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlaySnowmobileSmokeEffect(base.transform);
					IgnoreCollisionsWithPlayer();
				}
			}
			else
			{
				MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlayExplosion(base.transform.position);
				MonoBehaviorSingleton<CameraFollowPlayer>.Instance.GetComponent<CameraShakeEffects>().HeavyCameraShake(0.5f);
				base.Unequip();
			}
			if ((bool)fxContainer)
			{
				fxContainer.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Set true while waiting for a versus start, so the first grounded frame after the start turns
	/// the effects on and plays the splash.
	/// </summary>
	private bool wasOnAir = false;
	public override void Update()
	{
		base.Update();
		bool inAir = false;
		if (unequiped)
		{
			destroyTime += Time.deltaTime;
			if (QualityManager.HasHighQualityShading() && frontLight)
			{
				frontLight.TurnOff();
			}
			if (destroyTime > autoDestroyTime)
			{
				MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlayExplosion(base.transform.position);
				MonoBehaviorSingleton<ParticleSystemManager>.Instance.StopSnowmobileSmokeEffect();
				UnityEngine.Object.Destroy(gameObject);
			}
			else
			{
				// Collisions with the player are ignored again on every frame until destruction.
				IgnoreCollisionsWithPlayer();
			}
		}
		else if ((bool)avatar)
		{
			inAir = !avatar.physics.IsOnFloor();
			if ((bool)tracksMaterial && avatar.avatarStateMachine.GetCurrentState() != ActionCode.WAITING_VERSUS_START)
			{
				if (!inAir)
				{
					// Scrolls 0.5 per second on the ground and 0.3 in the air, wrapped into [0,
					// 1); at Time.time 3 on the ground, x is Repeat(-1.5, 1) = 0.5.
					tracksMaterial.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat((0f - Time.time) * 0.5f, 1f), 0f));
				}
				else
				{
					tracksMaterial.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat((0f - Time.time) * 0.30f, 1f), 0f));
				}
			}
			if ((bool)fxContainer)
			{
				if(avatar.avatarStateMachine.GetCurrentState() == ActionCode.WAITING_VERSUS_START)
				{
					fxContainer.SetActive(false);
					wasOnAir = true;
				}
				else
				{
					if (inAir && !wasOnAir)
					{
						fxContainer.SetActive(false);
					}
					else if (!inAir && wasOnAir)
					{
						fxContainer.SetActive(true);
						MonoBehaviorSingleton<ParticleSystemManager>.Instance.PlayMediumSnowSplash(base.transform.position + base.transform.forward * 2.5f + Vector3.up * 2f, true);
					}
					wasOnAir = inAir;
				}
			}
		}
		if ((bool)avatar && avatar.avatarStateMachine.GetCurrentState() == ActionCode.WAITING_VERSUS_START)
		{
			rotationVelocity = 0f;
		}
		else
		{
			// Eases toward 1 on the ground or 0.25 in the air; it is held at 0 while waiting for a
			// versus start.
			rotationVelocity = MathUtils.SmoothDamp(rotationVelocity, inAir ? 0.25f : 1f, ref rotationAcceleration, Time.deltaTime * 5f);
		}
		for (int i = 0; i < wheels.Length; i++)
		{
			Transform transform = wheels[i];
			// The angle comes from the total elapsed Time.time and is not accumulated per frame;
			// with multiplier 1 and rotationVelocity 1 at Time.time 90, the wheels sit at 90
			// degrees about rotationAxis.
			transform.localRotation = Quaternion.Euler(rotationAxis * wheelAngularVelocityMultiplier * rotationVelocity * Time.time);
		}
	}

	protected override int GetShopItemId()
	{
		return 104;
	}

	/// <summary>
	/// No damage when the mob mission makes vehicles indestructible; otherwise each impact removes
	/// one fuel.
	/// </summary>
	public void VehicleSideImpact()
	{
		if (GameModeManager.GetMode() == GameMode.Mob && MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.VehicleIndestructible)
		{
			return;
		}
		if (avatar.flags.nitroFuel > 0f)
		{
			// Played thru nitro, skip this damage
			return;
		}
		fuel--;
	}

	/// <summary>
	/// While nitro fuel remains, the nitro max speed is scaled by the avatar and vehicle
	/// multipliers instead of using the base value.
	/// </summary>
	public override float GetAvatarMaxSpeed()
	{
		if (avatar.flags.nitroFuel > 0f)
		{
			return avatar.attributes.MaxSpeedNitro * avatar.flags.maxSpeedMultiplier * maxSpeedMultiplier;
		}
		return base.GetAvatarMaxSpeed();
	}

	public override float GetAvatarAcceleration()
	{
		if (avatar.flags.nitroFuel > 0f)
		{
			return avatar.attributes.AccelerationNitro * avatar.flags.accelerationMultiplier * accelerationMultiplier;
		}
		return base.GetAvatarAcceleration();
	}
}
