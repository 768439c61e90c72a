using UnityEngine;

namespace Host
{
	/// <summary>
	/// The track's part of the InGame scene: the track materials (children of TrackMaterialFactory), the lighting, the
	/// track generators, the item factory with its pool and the item prefabs the segments and placers name (each a
	/// blank GameObject with the game's item component and a trigger collider of its model's size: a ball around the
	/// item's origin, or a box standing on it), and the effects (particles, the blood splat pools, the tree shaker).
	/// </summary>
	public static class TrackScenes
	{
		/// <summary>Item ids with their type, component and size (the radius of the ball around the model), as the segment library and the placers use them.</summary>
		private static readonly (string id, ItemType type, System.Type component, float radius)[] Items =
		{
			("skully", ItemType.Coin, typeof(PowerUp), 0.5f),
			("buck", ItemType.Buck, typeof(PowerUp), 0.5f),
			("treasure", ItemType.Treasure, typeof(PowerUp), 0.75f),
			("portal", ItemType.Portal, typeof(PowerUp), 2f),
			("meteorcrater", ItemType.None, typeof(Item), 2f),
			("meteor", ItemType.Trap, typeof(Item), 1f),
			("meteor2", ItemType.Trap, typeof(Item), 1f),
			("portalexit", ItemType.None, typeof(ItemPortalExit), 1f),
			("caveentrance", ItemType.None, typeof(Item), 1f),
		};

		public static void InGame()
		{
			GameObject materials = new GameObject("TrackMaterialFactory");
			materials.AddComponent<TrackMaterialFactory>();
			Material snow = TrackMaterial(materials, TrackMaterialType.Snow);
			Material water = TrackMaterial(materials, TrackMaterialType.Water);

			LightingManager lighting = new GameObject("LightingManager").AddComponent<LightingManager>();
			lighting.sceneLight = new GameObject("Sun light").AddComponent<Light>();
			lighting.skyboxMaterial = new Material((Shader)null);
			lighting.terrainMaterials = new[] { snow, water };

			GameObject generators = new GameObject("TrackGenerators");
			DefaultTrackGenerator main = generators.AddComponent<DefaultTrackGenerator>();
			main.locationsConfiguration = new LocationsConfiguration
			{
				configurationFrozenLane = new LocationConfiguration { probabilityFlat = 60, probabilityCliff = 20, probabilityCave = 20 },
				configurationIcyCaves = new LocationConfiguration { probabilityCave = 70, probabilityFlat = 30 },
				configurationDangerCliffs = new LocationConfiguration { probabilityCliff = 60, probabilityFlat = 40 },
			};
			PortalTrackGenerator portal = generators.AddComponent<PortalTrackGenerator>();
			TutorialTrackGenerator tutorial = generators.AddComponent<TutorialTrackGenerator>();
			IntroductionTrackGenerator introduction = generators.AddComponent<IntroductionTrackGenerator>();
			VersusTrackGenerator versus = generators.AddComponent<VersusTrackGenerator>();
			TrackManager track = new GameObject("TrackManager").AddComponent<TrackManager>();
			track.MainTrackGenerator = main;
			track.PortalTrackGenerator = portal;
			track.TutorialTrackGenerator = tutorial;
			track.IntroductionTrackGenerator = introduction;
			track.VersusTrackGenerator = versus;

			ItemFactory factory = new GameObject("ItemFactory").AddComponent<ItemFactory>();
			factory.introduction = factory.backgroundObjects = factory.decorations = factory.misc = factory.obstacles = factory.traps =
				factory.rocks = factory.platforms = factory.powerups = factory.rails = factory.treasure = factory.tutorial = factory.breakables = new GameObject[0];
			factory.pickups = new GameObject[Items.Length];
			for (int i = 0; i < Items.Length; i++)
				factory.pickups[i] = ItemPrefab(Items[i].id, Items[i].type, Items[i].component, Ball(Items[i].radius), null);
			// A tree's trunk; a tutorial door is a gate across the track (34 m wide).
			factory.misc = new[] { ItemPrefab("tree", ItemType.None, typeof(ItemShakeable), Box(1f, 6f, 1f), tree =>
			{
				((ItemShakeable)tree).model = Child(tree.gameObject, "Model");
				((ItemShakeable)tree).model.AddComponent<MeshRenderer>();
			}) };
			factory.tutorial = new[] { ItemPrefab("tutorialdoor", ItemType.None, typeof(TutorialDoor), Box(34f, 6f, 1f), door =>
			{
				((TutorialDoor)door).door1 = Child(door.gameObject, "Door1").transform;
				((TutorialDoor)door).door2 = Child(door.gameObject, "Door2").transform;
			}) };
			new GameObject("ItemPool").AddComponent<ItemPool>();

			// Random items on the chunks: coins in groups, the race's traps where the mode has them: a bundle of a jaw trap
			// (solid, so the player that runs into it dies as on any obstacle) and a weapon facing up the track, which fires
			// its shot (solid) when the player enters its trigger, a zone the width of the track reaching 40 m up the track.
			ItemPlacerManager placers = new GameObject("ItemPlacerManager").AddComponent<ItemPlacerManager>();
			ItemPlacerRandomOnTrack coins = Child(placers.gameObject, "Coins").AddComponent<ItemPlacerRandomOnTrack>();
			coins.itemsIds = new[] { "skully", "buck" };
			factory.traps = new[]
			{
				ItemPrefab("trapjaw", ItemType.Trap, typeof(ItemTrapJaw), Box(1.5f, 0.5f, 1.5f), jaw => jaw.GetComponent<Collider>().isTrigger = false),
				ItemPrefab("trapweapon", ItemType.Trap, typeof(ItemWeapon), go =>
				{
					BoxCollider zone = (BoxCollider)Box(34f, 4f, 40f)(go);
					zone.center += new Vector3(0f, 0f, 20f);
					return zone;
				}, item =>
				{
					ItemWeapon weapon = (ItemWeapon)item;
					weapon.shootFrom = Child(item.gameObject, "ShootFrom").transform;
					GameObject shot = Child(item.gameObject, "Shot");
					Box(1f, 1f, 1f)(shot);
					weapon.shoots = new[] { shot.AddComponent<ItemWeaponShoot>() };
					RunEffects.ShotTrail(shot);
				}),
			};
			ItemPlacerTrapsBundleTrack traps = Child(placers.gameObject, "Traps").AddComponent<ItemPlacerTrapsBundleTrack>();
			ItemsBundle jawAndWeapon = Child(traps.gameObject, "JawAndWeapon").AddComponent<ItemsBundle>();
			jawAndWeapon.items = new[]
			{
				new ItemBundleReferenceData { itemId = "trapjaw", position = new Vector3(-2f, 0f, 0f), snapToFloor = true, scale = Vector3.one, rotation = Quaternion.identity },
				new ItemBundleReferenceData { itemId = "trapweapon", position = new Vector3(2f, 0f, 20f), snapToFloor = true, scale = Vector3.one, rotation = Quaternion.Euler(0f, 180f, 0f) },
			};
			jawAndWeapon.checkPointsBelowFloor = new Vector3[0];
			traps.itemsBundles = new[] { jawAndWeapon };
			placers.itemPlacers = new ItemPlacer[] { coins, traps };
			DecorationManager decorations = new GameObject("DecorationManager").AddComponent<DecorationManager>();
			decorations.FlatDecorations = decorations.CaveDecorations = decorations.CliffDecorations = new GameObject[0];

			// The weather: a meteor shower and its meteors.
			WeatherManager weather = new GameObject("WeatherManager").AddComponent<WeatherManager>();
			GameObject showerObject = Child(weather.gameObject, "MeteorShower");
			showerObject.SetActive(false);
			WeatherMeteorShower shower = showerObject.AddComponent<WeatherMeteorShower>();
			shower.weatherType = WeatherType.Meteor;
			shower.weatherStartDescription = "WeatherMeteorStart";
			shower.meteorStormVortex = new GameObject("MeteorStormVortex");
			shower.vortexMesh = Child(shower.meteorStormVortex, "Mesh");
			shower.vortexMesh.AddComponent<MeshRenderer>();
			shower.parametersPerLevel = new[] { new MeteorShowerParametersPerLevel(), new MeteorShowerParametersPerLevel { createMeteorItem = true } };
			showerObject.SetActive(true);
			weather.weathers = new Weather[] { shower };
			MeteorPool meteors = new GameObject("MeteorPool").AddComponent<MeteorPool>();
			meteors.meteorPrefabs = new[] { Meteor("Effects/Meteor"), Meteor("Effects/MeteorItem"), Meteor("Effects/MeteorItemNear") };

			// Vehicles: the power-ups on the track, the birds, and the prefabs VehicleFactory loads (its default paths); a free
			// bird is caught by flying into it (a trigger).
			new GameObject("PowerUpManager").AddComponent<PowerUpManager>();
			new GameObject("BirdManager").AddComponent<BirdManager>();
			new GameObject("VehicleFactory").AddComponent<VehicleFactory>();
			VehiclePrefab<Vehicle>("Character/Jetpack/BasicJetpack", VehicleType.Jetpack, 101, Box(1f, 1f, 0.5f), v => { v.allowBraking = false; v.lockPositionY = false; });
			VehiclePrefab<VehicleSnowmobile>("Character/Snowmobile/BasicSnowmobile", VehicleType.Snowmobile, 104, Box(1.2f, 1f, 2.5f), v => v.wheels = new Transform[0]);
			VehiclePrefab<VehicleBird>("Character/Bird/Bird", VehicleType.Bird, 0, Ball(0.75f), v => { v.allowJumping = false; v.collider.isTrigger = true; });
			VehiclePrefab<VehicleSnowball>("Character/Snowball/Snowball", VehicleType.Snowball, 103, Ball(1.5f), v => v.allowStomping = false);
			factory.powerups = new[]
			{
				PowerUpPrefab("powerupJetpack", VehicleType.Jetpack),
				PowerUpPrefab("powerupSnowmobile", VehicleType.Snowmobile),
				PowerUpPrefab("powerupBird", VehicleType.Bird),
				PowerUpPrefab("powerupSnowball", VehicleType.Snowball),
			};

			ParticleSystemManager particles = new GameObject("ParticleSystemManager").AddComponent<ParticleSystemManager>();
			particles.snowSplash = Child(particles.gameObject, "SnowSplash").AddComponent<ParticleSystem>();
			particles.playerSnowSplash = Child(particles.gameObject, "PlayerSnowSplash").AddComponent<ParticleSystem>();
			particles.mediumSnowSplash = Child(particles.gameObject, "MediumSnowSplash").AddComponent<ParticleSystem>();
			particles.treeShakeSnow = Child(particles.gameObject, "TreeShakeSnow").AddComponent<ParticleSystem>();
			particles.explosion = Child(particles.gameObject, "Explosion").AddComponent<ParticleSystem>();
			particles.bloodExplosion = Child(particles.gameObject, "BloodExplosion").AddComponent<ParticleSystem>();
			particles.snowmobileSmoke = Child(particles.gameObject, "SnowmobileSmoke").AddComponent<ParticleSystem>();
			new GameObject("BloodSplatPool").AddComponent<BloodSplatPool>().prefab = Splat<BloodSplat>("Effects/BloodSplat");
			new GameObject("StretchableBloodSplatPool").AddComponent<StretchableBloodSplatPool>().prefab = Splat<StretchableBloodSplat>("Effects/StretchableBloodSplat");
			new GameObject("TreeShaker").AddComponent<TreeShaker>();
			RunEffects.Track(particles);
		}

		private static GameObject Meteor(string path)
		{
			return Resources.RegisterPrefab(path, prefab => prefab.AddComponent<Meteor>());
		}

		// A vehicle power-up: its vehicle type and the rotating model.
		private static GameObject PowerUpPrefab(string id, VehicleType type)
		{
			return ItemPrefab(id, ItemType.Special, typeof(PowerUpVehicle), Ball(1.5f), p =>
			{
				((PowerUpVehicle)p).vehicleTypeToEquip = type;
				((PowerUpVehicle)p).rotateTransform = Child(p.gameObject, "Model").transform;
			});
		}

		private static void VehiclePrefab<T>(string path, VehicleType type, int shopItemId, System.Func<GameObject, Collider> volume, System.Action<T> setup) where T : Vehicle
		{
			Resources.RegisterPrefab(path, prefab =>
			{
				volume(prefab);
				prefab.AddComponent<Rigidbody>().isKinematic = true;
				T vehicle = prefab.AddComponent<T>();
				vehicle.vehicleType = type;
				vehicle.shopItemId = shopItemId;
				setup(vehicle);
				RunEffects.Vehicle(vehicle);
			});
		}

		private static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		// A splat: a quad (four vertices) on a child, faded by its curve.
		private static T Splat<T>(string path) where T : BloodSplat
		{
			T splat = null;
			Resources.RegisterPrefab(path, prefab =>
			{
				splat = prefab.AddComponent<T>();
				splat.childMesh = Child(prefab, "Quad");
				splat.childMesh.AddComponent<MeshFilter>().sharedMesh = new Mesh
				{
					vertices = new[] { new Vector3(-1f, 0f, -1f), new Vector3(1f, 0f, -1f), new Vector3(1f, 0f, 1f), new Vector3(-1f, 0f, 1f) },
					uv = new Vector2[4], colors32 = new Color32[4], triangles = new[] { 0, 1, 2, 0, 2, 3 }
				};
				splat.childMesh.AddComponent<MeshRenderer>();
				splat.fadeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			});
			return splat;
		}

		private static Material TrackMaterial(GameObject factory, TrackMaterialType type)
		{
			GameObject child = new GameObject(type.ToString());
			child.transform.parent = factory.transform;
			TrackMaterial material = child.AddComponent<TrackMaterial>();
			material.type = type;
			material.material = new Material((Shader)null) { name = type.ToString() };
			return material.material;
		}

		// A ball of that radius around the object's origin.
		private static System.Func<GameObject, Collider> Ball(float radius)
		{
			return go =>
			{
				SphereCollider ball = go.AddComponent<SphereCollider>();
				ball.radius = radius;
				return ball;
			};
		}

		// A box standing on the object's origin.
		private static System.Func<GameObject, Collider> Box(float width, float height, float depth)
		{
			return go =>
			{
				BoxCollider box = go.AddComponent<BoxCollider>();
				box.center = new Vector3(0f, height * 0.5f, 0f);
				box.size = new Vector3(width, height, depth);
				return box;
			};
		}

		// The item's collider (a trigger unless its setup says otherwise) comes first, so the item finds it when it wakes.
		private static GameObject ItemPrefab(string id, ItemType type, System.Type component, System.Func<GameObject, Collider> volume, System.Action<Item> setup)
		{
			return Resources.RegisterPrefab("Items/" + id, prefab =>
			{
				volume(prefab).isTrigger = true;
				Item item = (Item)prefab.AddComponent(component);
				item.itemId = id;
				item.itemType = type;
				setup?.Invoke(item);
			});
		}
	}
}
