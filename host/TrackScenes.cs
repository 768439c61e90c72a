using UnityEngine;

namespace Host
{
	/// <summary>
	/// The track's part of the InGame scene: the track materials (children of TrackMaterialFactory), the lighting, the
	/// track generators, and the item factory with its pool and the item prefabs the segments and placers name (each a
	/// blank GameObject with the game's item component and a trigger collider).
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
				factory.pickups[i] = ItemPrefab(Items[i].id, Items[i].type, Items[i].component);
			new GameObject("ItemPool").AddComponent<ItemPool>();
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

		private static GameObject ItemPrefab(string id, ItemType type, System.Type component)
		{
			return Resources.RegisterPrefab("Items/" + id, prefab =>
			{
				prefab.AddComponent<Collider>().isTrigger = true;
				Item item = (Item)prefab.AddComponent(component);
				item.itemId = id;
				item.itemType = type;
			});
		}
	}
}
