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
			PutAccessory(slot, SLOTS[i], accessories.GetSelectedAccessory(SLOTS[i]));
		}
	}

	/// <summary>
	/// A versus rider: an avatar that replays a recording (GhostRecordingPlayer), its model dressed in the
	/// description's hat, scarf and snowboard.
	/// </summary>
	public GhostAvatar BuildGhost(GhostAvatarDescription description)
	{
		GameObject ghostObject = new GameObject("Ghost");
		ghostObject.AddComponent<AvatarFlags>();
		ghostObject.AddComponent<AvatarAttributes>();
		ghostObject.AddComponent<GhostRecordingPlayer>();
		GameObject model = new GameObject("Model");
		model.transform.parent = ghostObject.transform;
		GameObject head = new GameObject("Head");
		head.transform.parent = model.transform;
		new GameObject("Hat").transform.parent = head.transform;
		new GameObject("Scarf").transform.parent = head.transform;
		GameObject snowboard = new GameObject("Snowboard");
		snowboard.transform.parent = model.transform;
		GhostAvatar ghost = ghostObject.AddComponent<GhostAvatar>();
		ghost.avatarGameObject = model;
		ghost.snowboard = snowboard;
		// The ghost's model is animated from its recording.
		GhostAnimation animation = ghostObject.AddComponent<GhostAnimation>();
		animation.ghost = ghost;
		animation.avatarAnimator = model.AddComponent<Animator>();

		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		int[] gear = { description.hat, description.scarf, description.snowboard };
		for (int i = 0; i < SLOTS.Length; i++)
		{
			PutAccessory(FindSlot(model.transform, SLOTS[i]), SLOTS[i], shop.GetItem(gear[i]) as GearInfo);
		}
		return ghost;
	}

	/// <summary>
	/// The vehicles a versus rider takes: the description's snowmobile, jetpack and bird, each in its skin.
	/// </summary>
	public CharacterCustomization GetGhostCharacterCustomization(GhostAvatarDescription description)
	{
		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		CharacterCustomization customization = new CharacterCustomization();
		customization.snowmobilePrefab = LoadVehiclePrefab("Character/Snowmobile/", shop.GetItem(description.snowmobile) as GearInfo, out customization.snowmobileSkin);
		customization.jetpackPrefab = LoadVehiclePrefab("Character/Jetpack/", shop.GetItem(description.jetpack) as GearInfo, out customization.jetpackSkin);
		customization.birdPrefab = LoadVehiclePrefab("Character/Bird/", shop.GetItem(description.bird) as GearInfo, out customization.birdSkin);
		return customization;
	}

	private static GameObject LoadVehiclePrefab(string root, GearInfo gear, out Texture skin)
	{
		skin = null;
		if (gear == null)
		{
			return null;
		}
		AccessoryManager accessories = MonoBehaviorSingleton<AccessoryManager>.Instance;
		skin = accessories.GetAccessorySkinTexture(gear);
		if (skin == null)
		{
			skin = accessories.LoadBaseTexture(null, gear);
		}
		return Resources.Load(root + AccessoryManager.UnskinString(gear.Prefab)) as GameObject;
	}

	private void PutAccessory(Transform slot, string slotName, GearInfo gear)
	{
		if (slot == null || gear == null)
		{
			return;
		}
		GameObject prefab = Resources.Load("Character/" + slotName + "/" + AccessoryManager.UnskinString(gear.Prefab)) as GameObject;
		if (prefab == null)
		{
			return;
		}
		GameObject accessory = (GameObject)Instantiate(prefab);
		accessory.transform.parent = slot;
		accessory.transform.localPosition = Vector3.zero;
		accessory.transform.localRotation = Quaternion.identity;
		Texture skin = MonoBehaviorSingleton<AccessoryManager>.Instance.GetAccessorySkinTexture(gear);
		if (skin != null)
		{
			RecursiveReskin(accessory.transform, skin, true);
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
