/*
 * Builds, once and on demand, a lookup from item id to prefab and to that prefab's Item component,
 * merging all of the category arrays set up in the inspector. Item creation takes an instance from
 * the ItemPool singleton, not a fresh Instantiate, and then configures it in a fixed order:
 * editable transforms, scale, default parameters, serialized parameters, optional random
 * attributes, Init, and finally colliders. The track-chunk overload first converts a
 * chunk-relative item reference into world position and rotation. The id queries for type and
 * big-object flag read the same lazily built maps and fall back to None or false.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The category arrays only set insertion order; every prefab in them ends up in the same id-keyed
/// maps.
/// </summary>
public class ItemFactory : MonoBehaviorSingleton<ItemFactory> {
	public GameObject[] introduction;
	public GameObject[] backgroundObjects;
	public GameObject[] decorations;
	public GameObject[] misc;
	public GameObject[] pickups;
	public GameObject[] obstacles;
	public GameObject[] traps;
	public GameObject[] rocks;
	public GameObject[] platforms;
	public GameObject[] powerups;
	public GameObject[] rails;
	public GameObject[] treasure;
	public GameObject[] tutorial;
	public GameObject[] breakables;

	/// <summary> GameObject prefabs </summary>
	private Dictionary<string, GameObject>	prefabs;
	
	/// <summary> Prefabs instances </summary>
	private Dictionary<string, Item>		prefabsItem;

	/// <summary>
	/// Gets a prefab for a given itemId.
	/// </summary>
	/// <returns>The prefab.</returns>
	/// <param name="itemId">Item identifier.</param>
	public GameObject GetPrefab(string itemId) {
		// Builds the maps on first use, so this can be called before anything else; a null, empty
		// or unknown id yields null.
		InitPrefabs();

		GameObject prefab;
		if (MonoBehaviorSingleton<ItemFactory>.Instance.prefabs != null && !string.IsNullOrEmpty(itemId) && MonoBehaviorSingleton<ItemFactory>.Instance.prefabs.TryGetValue(itemId, out prefab)) {
			return prefab;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Gets the prefab item.
	/// </summary>
	/// <returns>The prefab item.</returns>
	/// <param name="itemId">Item identifier.</param>
	public Item GetPrefabItem(string itemId) {
		// Returns null when the id has no prefab; otherwise the prefab's own Item component, not a
		// scene instance.
		GameObject prefab = GetPrefab(itemId);
		
		if (prefab != null) {
			return prefab.GetComponent<Item>();
		} else {
			return null;
		}
	}

	/// <summary>
	/// Inits the prefabs.
	/// </summary>
	private void InitPrefabs() {
		// The maps are built once; Destroy sets prefabs back to null, so the next lookup rebuilds
		// them from the arrays.
		if (prefabs == null) {
			prefabs = new Dictionary<string, GameObject>();
			prefabsItem = new Dictionary<string, Item>();

			// Entries are written with the indexer, so for a duplicated id the prefab from the
			// later array wins; an id in both misc and breakables maps to the breakables prefab.
			AddPrefabs(introduction);
			AddPrefabs(backgroundObjects);
			AddPrefabs(decorations);
			AddPrefabs(misc);
			AddPrefabs(pickups);
			AddPrefabs(obstacles);
			AddPrefabs(traps);
			AddPrefabs(rocks);
			AddPrefabs(platforms);
			AddPrefabs(powerups);
			AddPrefabs(rails);
			AddPrefabs(treasure);
			AddPrefabs(tutorial);
			AddPrefabs(breakables);
		}
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	protected override void Destroy() {
		// Clears and drops both maps; any later lookup through InitPrefabs repopulates them.
		if (prefabs != null) {
			prefabs.Clear();
			prefabs = null;
		}

		if (prefabsItem != null) {
			prefabsItem.Clear();
			prefabsItem = null;
		}
	}

	/// <summary>
	/// Each array must be non-null and each prefab must carry an Item component, whose itemId
	/// becomes the key in both maps.
	/// </summary>
	private void AddPrefabs(GameObject[] prefabsToAdd) {
		for (int i = 0; i < prefabsToAdd.Length; ++i) {
			GameObject prefab = prefabsToAdd[i];
			Item item = prefab.GetComponent<Item>();
			
			prefabs[item.itemId] = prefab;
			prefabsItem[item.itemId] = item;
		}
	}

	////////////////////////////////////////////////////////////////////
	// CreateItem
	////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Creates an item.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="itemReference">Item reference.</param>
	/// <param name="parentChunk">Parent chunk.</param>
	/// <param name="parentChunkBehavior">Parent chunk behavior.</param>
	public Item CreateItem(ItemReference itemReference, TrackChunk parentChunk, TrackChunkBehavior parentChunkBehavior) {
		// Firstly calculate the absolute position and rotation to the created object (from relative information from the referencies ones)
		Vector3 position;
		Quaternion rotation;
		// The reference stores placement relative to the chunk; the chunk turns it into local
		// position and rotation, then into world space.
		parentChunk.GetPositionAndRotationFromItemReference(itemReference, out position, out rotation);
		position = parentChunk.TransformLocalPositionToGlobal(position);
		rotation = parentChunk.TransformLocalRotationToGlobal(rotation);

		// Instance item: if pool is empty or POOL_SIZE==0, instance a new one.
		Item item = CreateItem(itemReference.itemId, position, rotation, itemReference.scale, itemReference.disableColliders, itemReference.parameters, itemReference.editableTransforms, true, null);

		// Additional stuff
		if (item != null && item is RailNew && itemReference is SegmentItemReferenceRail) {
			((RailNew)item).InitRail((SegmentItemReferenceRail)itemReference);
		}
		
		// Null when the pool had no instance for this id; the rail setup above is only applied to
		// RailNew items created from rail references.
		return item;
	}

	/// <summary>
	/// Shorthand that creates a new instance when the pool is empty and passes no parameters,
	/// editable transforms or random attributes.
	/// </summary>
	public Item CreateItem(string itemId, Vector3 position, Quaternion rotation, Vector3 scale, bool disableColliders) {
		return CreateItem(itemId, position, rotation, scale, disableColliders, null, null, true, null);
	}

	public Item CreateItem(string itemId, Vector3 position, Quaternion rotation, Vector3 scale, bool disableColliders, string parameters, ItemReferenceEditableTransform[] editableTransforms, bool createNewIfPoolEmpty = true, RandomGenerator rndAttributes = null) {
		// Instance item: if pool is empty or POOL_SIZE==0, instance a new one.
		Item item = MonoBehaviorSingleton<ItemPool>.Instance.GetInstance(itemId, position, rotation, createNewIfPoolEmpty);
		
		// A null item means the pool gave nothing for this id.
		if (item != null) {
			if (item.symmetric) {
				// For symmetric items a mirrored scale is turned back to positive x: (-1, 1, 1)
				// becomes (1, 1, 1) and (1, -1, -1) becomes (-1, -1, -1); other sign mixes are
				// left as given.
				if ((scale.x < 0.0f && scale.y > 0.0f && scale.z > 0.0f) || scale.x > 0.0f && scale.y < 0.0f && scale.z < 0.0f) {
					scale.x = -scale.x;
				}
			}
			
			// Defaults are loaded before deserializing so stored parameters overwrite them, and
			// Init runs after both so it sees the final values.
			item.LoadEditableTransforms(editableTransforms);
			item.transform.localScale = scale;			
			item.LoadDefaultParameters();
			
			if (!string.IsNullOrEmpty(parameters)) {
				// The parameters string is base64 decoded into bytes that DataSerializer writes
				// into the item's fields.
				DataSerializer.Deserialize(item, StringUtil.DecodeFrom64ToByteArray(parameters));
			}
			
			if (rndAttributes != null) {
				item.RandomizeAttributes(rndAttributes);
			}
			
			item.Init();

			// Colliders are set last, after Init, so the flag passed in decides their final state.
			if (disableColliders) {
				item.DisableColliders();
			} else {
				item.EnableColliders();
			}
		} else if (createNewIfPoolEmpty) {
			// Only warns when a new instance was allowed; with createNewIfPoolEmpty false a null
			// is returned silently.
			Debug.LogWarning("Item id '" + itemId + "' not found");
		}
		
		return item;
	}

	////////////////////////////////////////////////////////////////////
	// GetItemType
	////////////////////////////////////////////////////////////////////
	public ItemType GetItemType(string itemId) {
		// Null, empty or unknown ids give ItemType.None.
		InitPrefabs();
		Item item;
		if (prefabsItem != null && !string.IsNullOrEmpty(itemId) && prefabsItem.TryGetValue(itemId, out item)) {
			return item.itemType;
		} else {
			return ItemType.None;
		}
	}

	////////////////////////////////////////////////////////////////////
	// GetItemIsBigObject
	////////////////////////////////////////////////////////////////////
	public bool GetItemIsBigObject(string itemId) {
		// Null, empty or unknown ids give false.
		InitPrefabs();
		Item item;
		if (prefabsItem != null && !string.IsNullOrEmpty(itemId) && MonoBehaviorSingleton<ItemFactory>.Instance.prefabsItem.TryGetValue(itemId, out item)) {
			return item.bigObject;
		} else {
			return false;
		}
	}
}

[System.Serializable]
public class ItemPoolPreInstantiationInfo {
	public string itemId;
	public int amount;	// number of items to instantiate in advance
}
