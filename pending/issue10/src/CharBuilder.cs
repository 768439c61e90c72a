using UnityEngine;

/// <summary>
/// Dresses a character: each accessory slot of the model gets the equipped accessory's model from
/// Resources ("Character/&lt;slot&gt;/&lt;model&gt;") in its skin, and skins are put on a model's
/// renderers.
/// </summary>
public class CharBuilder : MonoBehaviorSingleton<CharBuilder>
{
	/// <summary>
	/// The accessory slots under the avatar's model, by the name of the transform that holds them.
	/// </summary>
	private static readonly string[] SLOTS = { "Hat", "Scarf", "Snowboard" };

	/// <summary>
	/// Puts the texture on every renderer under the root; with instance set each renderer gets
	/// its own material copy, so the prefab's shared material is left as it was.
	/// </summary>
	public static void RecursiveReskin(Transform root, Texture texture, bool instance)
	{
		Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			if (instance)
			{
				renderers[i].material.mainTexture = texture;
			}
			else if (renderers[i].sharedMaterial != null)
			{
				renderers[i].sharedMaterial.mainTexture = texture;
			}
		}
	}

	/// <summary>
	/// Replaces the accessories under a character's model with the equipped ones.
	/// </summary>
	public void Dress(Transform model)
	{
		AccessoryManager accessories = MonoBehaviorSingleton<AccessoryManager>.Instance;
		for (int i = 0; i < SLOTS.Length; i++)
		{
			Transform slot = FindSlot(model, SLOTS[i]);
			if (slot == null)
			{
				continue;
			}
			foreach (Transform child in slot)
			{
				Destroy(child.gameObject);
			}
			GearInfo gear = accessories.GetSelectedAccessory(SLOTS[i]);
			if (gear == null)
			{
				continue;
			}
			GameObject prefab = Resources.Load("Character/" + SLOTS[i] + "/" + AccessoryManager.UnskinString(gear.Prefab)) as GameObject;
			if (prefab == null)
			{
				continue;
			}
			GameObject accessory = (GameObject)Instantiate(prefab);
			accessory.transform.parent = slot;
			accessory.transform.localPosition = Vector3.zero;
			accessory.transform.localRotation = Quaternion.identity;
			Texture skin = accessories.GetAccessorySkinTexture(gear);
			if (skin != null)
			{
				RecursiveReskin(accessory.transform, skin, true);
			}
		}
	}

	private static Transform FindSlot(Transform parent, string slotName)
	{
		if (parent.name == slotName)
		{
			return parent;
		}
		foreach (Transform child in parent)
		{
			Transform found = FindSlot(child, slotName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
