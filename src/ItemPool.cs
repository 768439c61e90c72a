using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the instances of each item id that are not on the track, inactive, so placing an item
/// reuses one instead of instantiating its prefab (ItemFactory.GetPrefab) again.
/// </summary>
public class ItemPool : MonoBehaviorSingleton<ItemPool> {
	/// <summary>
	/// Instances made when the pool starts.
	/// </summary>
	public ItemPoolPreInstantiationInfo[] preInstantiatedItems;

	private Dictionary<string, Stack<Item>> pool = new Dictionary<string, Stack<Item>>();

	protected override void Initialize() {
		if (preInstantiatedItems != null) {
			for (int i = 0; i < preInstantiatedItems.Length; ++i) {
				PreInstantiateItem(preInstantiatedItems[i].itemId, preInstantiatedItems[i].amount);
			}
		}
	}

	protected override void Destroy() {
		pool.Clear();
	}

	/// <summary>
	/// A pooled instance placed at position and rotation and made active; with an empty pool a
	/// new one only when createNew is set. Null for an id with no prefab.
	/// </summary>
	public Item GetInstance(string itemId, Vector3 position, Quaternion rotation, bool createNew) {
		Item item = null;
		Stack<Item> instances;
		if (!string.IsNullOrEmpty(itemId) && pool.TryGetValue(itemId, out instances)) {
			while (item == null && instances.Count > 0) {
				item = instances.Pop();
			}
		}

		if (item == null) {
			if (!createNew) {
				return null;
			}
			item = CreateInstance(itemId);
			if (item == null) {
				return null;
			}
		}

		item.transform.position = position;
		item.transform.rotation = rotation;
		item.gameObject.SetActive(true);
		return item;
	}

	/// <summary>
	/// Makes instances of itemId until the pool holds amount of them.
	/// </summary>
	public void PreInstantiateItem(string itemId, int amount) {
		Stack<Item> instances = GetInstances(itemId);
		while (instances.Count < amount) {
			Item item = CreateInstance(itemId);
			if (item == null) {
				return;
			}
			item.gameObject.SetActive(false);
			instances.Push(item);
		}
	}

	public void ReturnInstance(Item item) {
		item.Reset();
		item.gameObject.SetActive(false);
		GetInstances(item.itemId).Push(item);
	}

	private Item CreateInstance(string itemId) {
		GameObject prefab = MonoBehaviorSingleton<ItemFactory>.Instance.GetPrefab(itemId);
		if (prefab == null) {
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		go.name = prefab.name;
		return go.GetComponent<Item>();
	}

	private Stack<Item> GetInstances(string itemId) {
		Stack<Item> instances;
		if (!pool.TryGetValue(itemId, out instances)) {
			instances = new Stack<Item>();
			pool[itemId] = instances;
		}
		return instances;
	}
}
