using UnityEngine;

namespace Host
{
	/// <summary>
	/// The run's effects on the InGame scene's objects: the rider's (PlayerAvatarEffects with its turbo, coin and magnet
	/// effects and the board's snow particles, the sprint's particles), the camera's shake, the world dimmed behind the
	/// menus, the skully multiplier on the results, the power-up gift popup's icon; on the track's prefabs the weapon shot's
	/// trail, the snowmobile's front light and the vehicles' trails, the blood burst's gore colour; and the run's data: the
	/// power-ups' spacing and the free bird's height.
	/// </summary>
	public static class RunEffects
	{
		/// <summary>
		/// The rider's effects, set before the avatar is initialized (PlayerAvatar.Initialize hands them the avatar and moves
		/// the coin and magnet effects onto the spine); the player is tagged "Player", as the weapon shot's trail asks.
		/// </summary>
		public static void Player(PlayerAvatar avatar)
		{
			avatar.gameObject.tag = "Player";
			PlayerAvatarEffects effects = Child(avatar.gameObject, "Effects").AddComponent<PlayerAvatarEffects>();
			effects.avatar = avatar;
			effects.turbo = Child(effects.gameObject, "Turbo").AddComponent<TurboEffect>();
			effects.turbo.meshRenderer = effects.turbo.gameObject.AddComponent<MeshRenderer>();
			effects.turbo.meshRenderer.sharedMaterial = new Material((Shader)null) { name = "Turbo" };
			// The nitro is the snowmobile's (VehicleSnowmobile): its riding states; braking shows none.
			effects.turbo.states = new[] { ActionCode.SNOWMOBILE_SLIDING, ActionCode.SNOWMOBILE_JUMPING, ActionCode.SNOWMOBILE_DOUBLE_JUMPING, ActionCode.SNOWMOBILE_ON_AIR };
			effects.coinFX = Child(effects.gameObject, "CoinFX").AddComponent<CoinPickupEffect>();
			Particles(effects.coinFX.gameObject, "Sparkle");
			effects.magnetFX = Child(effects.gameObject, "MagnetFX").AddComponent<MagnetParticleEffect>();
			effects.magnetFX.lines = Particles(effects.magnetFX.gameObject, "Lines");
			effects.magnetFX.circles = Particles(effects.magnetFX.gameObject, "Circles");
			// The board's trails and slalom spray follow the rider's feet (AvatarSnowParticles takes its parent as the board; the
			// snowboard slot's children are the equipped board, which CharBuilder replaces).
			AvatarSnowParticles snow = Child(avatar.avatarGameObject, "SnowParticles").AddComponent<AvatarSnowParticles>();
			snow.trailParticlesLeft = Particles(snow.gameObject, "TrailLeft").gameObject;
			snow.trailParticlesRight = Particles(snow.gameObject, "TrailRight").gameObject;
			snow.slalomParticles = Particles(snow.gameObject, "Slalom").gameObject;
			effects.snowParticles = snow;
			avatar.fxContainer = effects;
			Particles(avatar.avatarGameObject, "SprintParticles").gameObject.AddComponent<SprintParticles>();
		}

		/// <summary>The camera's shake (PlayerAvatarEffects after a long fall, a snowmobile blown up), read by CameraFollowPlayer.</summary>
		public static void Camera(GameObject camera)
		{
			CameraShakeEffects shake = camera.AddComponent<CameraShakeEffects>();
			// A shake fades out over its length; a heavy one is weaker away from its source, to half at its range.
			shake.shakeAmplitudeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
			shake.distanceAmplitudeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0.5f));
		}

		/// <summary>
		/// On the run's GUI: the world dims behind every state but the HUDs (ScreenDarkenManager, on the transition manager's
		/// object), the results show the skully multiplier beside the skullies, and the gift popup the power-up buttons open
		/// shows its power-up upright.
		/// </summary>
		public static void Screens(GameObject root, GameObject popups)
		{
			root.AddComponent<ScreenDarkenManager>();
			MenuScenes.Text(root.transform.Find("Result").gameObject, "SkullyMultiplier", "", 600, 420).gameObject.AddComponent<SkullyMultiplierGUI>();
			GameObject gift = popups.transform.Find("SpecialGiftPopup").gameObject;
			gift.AddComponent<PowerUpGUI>().GuiObject = MenuScenes.Child(gift, "PowerUpIcon", 480, 400).AddComponent<GUI3DObject>();
		}

		/// <summary>The weapon's shot trails a streak that stretches with its speed and goes when it reaches the player.</summary>
		public static void ShotTrail(GameObject shot)
		{
			GameObject trail = Child(shot, "Trail");
			// The streak's volume: the shot's cross-section (a 1 m box standing on its origin), 2 m behind it.
			BoxCollider volume = trail.AddComponent<BoxCollider>();
			volume.center = new Vector3(0f, 0.5f, -1f);
			volume.size = new Vector3(1f, 1f, 2f);
			volume.isTrigger = true;
			StretchableBySpeed stretch = trail.AddComponent<StretchableBySpeed>();
			stretch.trail = Child(trail, "Streak");
			stretch.trail.AddComponent<MeshRenderer>();
		}

		/// <summary>
		/// A vehicle's model: its trail (VehicleTrailTarget, which a power-up's display copy drops) and, on the snowmobile, the
		/// front light that shines under a roof (OccusionByCaves) and goes off when the snowmobile is dropped (SnowmobileLight).
		/// </summary>
		public static void Vehicle(Vehicle vehicle)
		{
			Child(vehicle.gameObject, "Trail").AddComponent<VehicleTrailTarget>();
			VehicleSnowmobile snowmobile = vehicle as VehicleSnowmobile;
			if (snowmobile != null)
			{
				snowmobile.frontLight = Child(vehicle.gameObject, "FrontLight").AddComponent<SnowmobileLight>();
				snowmobile.frontLight.gameObject.AddComponent<OccusionByCaves>();
				Child(snowmobile.frontLight.gameObject, "Light").AddComponent<Light>();
			}
		}

		/// <summary>
		/// The track's run data and effects: the power-ups' spacing (PowerUpManager), the free bird's height, and the blood
		/// burst's colour by the gore setting.
		/// </summary>
		public static void Track(ParticleSystemManager particles)
		{
			PowerUpManager powerUps = Object.FindObjectOfType<PowerUpManager>();
			// PowerUpManager's own example (last = 100, min = 50, max = 300): a power-up at least every 300 m, or by its timer
			// on a chunk at least 50 m past the last one.
			powerUps.minDistanceBetweenPowerups = 50f;
			powerUps.maxDistanceBetweenPowerups = 300f;
			// The code gives no time: 300 m at the rider's top speed (AvatarAttributes.MaxSpeed 25 m/s) is 12 s; from 8 to 16 s.
			powerUps.minTimeBetweenPowerups = 8f;
			powerUps.maxTimeBetweenPowerups = 16f;
			// BirdManager puts a free bird on the track's middle where the rider is (hills have walls both sides), at the track's
			// waypoint, level with the rider's head (2 m up); its model flies 2 m higher, clear of the head and where a jump reaches
			// (AvatarAttributes: JumpSpeed 14, Gravity 40: 2.45 m up).
			Resources.Load<GameObject>("Character/Bird/Bird").GetComponent<SphereCollider>().center = new Vector3(0f, 2f, 0f);
			particles.bloodExplosion.gameObject.AddComponent<DeathImpactColorSwitcher>();
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			child.transform.localPosition = Vector3.zero;
			return child;
		}

		private static ParticleSystem Particles(GameObject parent, string name)
		{
			return Child(parent, name).AddComponent<ParticleSystem>();
		}
	}
}
