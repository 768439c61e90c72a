using UnityEngine;

namespace Host
{
	/// <summary>
	/// The track's part of the InGame scene: the track materials (children of TrackMaterialFactory), the lighting, the
	/// track generators, the item factory with its pool and the item prefabs the segments and placers name (each a
	/// blank GameObject with the game's item component and a trigger collider), and the effects (particles, the blood
	/// splat pools, the tree shaker).
	/// </summary>
	public static class TrackScenes
	{
		/// <summary>Item ids with their type and component, as the segment library and the placers use them.</summary>
		private static readonly (string id, ItemType type, System.Type component)[] Items =
		{
			("skully", ItemType.Coin, typeof(Item)),
			("buck", ItemType.Buck, typeof(Item)),
			("treasure", ItemType.Treasure, typeof(Item)),
			("portal", ItemType.Portal, typeof(Item)),
			("portalexit", ItemType.None, typeof(ItemPortalExit)),
			("caveentrance", ItemType.None, typeof(Item)),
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
			generators.AddComponent<PortalTrackGenerator>();
			generators.AddComponent<TutorialTrackGenerator>();
			generators.AddComponent<IntroductionTrackGenerator>();

			ItemFactory factory = new GameObject("ItemFactory").AddComponent<ItemFactory>();
			factory.introduction = factory.backgroundObjects = factory.decorations = factory.misc = factory.obstacles = factory.traps =
				factory.rocks = factory.platforms = factory.powerups = factory.rails = factory.treasure = factory.tutorial = factory.breakables = new GameObject[0];
			factory.pickups = new GameObject[Items.Length];
			for (int i = 0; i < Items.Length; i++)
				factory.pickups[i] = ItemPrefab(Items[i].id, Items[i].type, Items[i].component, null);
			factory.tutorial = new[] { ItemPrefab("tutorialdoor", ItemType.None, typeof(TutorialDoor), door =>
			{
				((TutorialDoor)door).door1 = Child(door.gameObject, "Door1").transform;
				((TutorialDoor)door).door2 = Child(door.gameObject, "Door2").transform;
			}) };
			new GameObject("ItemPool").AddComponent<ItemPool>();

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

		private static GameObject ItemPrefab(string id, ItemType type, System.Type component, System.Action<Item> setup)
		{
			return Resources.RegisterPrefab("Items/" + id, prefab =>
			{
				prefab.AddComponent<Collider>().isTrigger = true;
				Item item = (Item)prefab.AddComponent(component);
				item.itemId = id;
				item.itemType = type;
				setup?.Invoke(item);
			});
		}
	}
}
