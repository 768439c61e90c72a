using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipped accessories (character, hat, scarf, snowboard and the vehicles' looks) and their
/// skins. A gear's Prefab names its model and, after an '@', its skin ("BasicJetpack@Red"); the
/// model loads from "Character/&lt;slot&gt;/&lt;model&gt;" and the skin from
/// "Character/Skins/&lt;Prefab&gt;" (the unskinned base from "Character/Skins/&lt;model&gt;").
/// Skins are kept once loaded until Unload; IsDirty tells when the equipment changed since.
/// </summary>
public class AccessoryManager : MonoBehaviorSingleton<AccessoryManager>
{
	public const char SKIN_SEPARATOR = '@';
	public const string SKINS_PATH = "Character/Skins/";

	private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
	private string loadedEquipment;

	public static string UnskinString(string prefab)
	{
		if (string.IsNullOrEmpty(prefab))
		{
			return string.Empty;
		}
		int at = prefab.IndexOf(SKIN_SEPARATOR);
		return at >= 0 ? prefab.Substring(0, at) : prefab;
	}

	public static string GetTexturePathFromItemInfo(GearInfo gearInfo)
	{
		return SKINS_PATH + gearInfo.Prefab;
	}

	/// <summary>
	/// True when the equipment differs from the one the last run was built with.
	/// </summary>
	public bool IsDirty()
	{
		return GetEquipment() != loadedEquipment;
	}

	/// <summary>
	/// Lets the loaded skins go once the run is built with the current equipment.
	/// </summary>
	public void Unload()
	{
		textures.Clear();
		loadedEquipment = GetEquipment();
	}

	/// <summary>
	/// The name of the character played.
	/// </summary>
	public string GetPlayerName()
	{
		AvatarInfo character = MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentCharacter();
		return character != null ? character.Name : string.Empty;
	}

	/// <summary>
	/// The equipped gear of an accessory type: a slot name or a vehicle's accessory type
	/// ("jetpackID", "snowmobileID", "birdID").
	/// </summary>
	public GearInfo GetSelectedAccessory(string accessoryType)
	{
		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		switch (accessoryType)
		{
		case "jetpackID":
		case "Jetpack":
			return shop.GetCurrentJetpack();
		case "snowmobileID":
		case "Snowmobile":
			return shop.GetCurrentSnowmobile();
		case "birdID":
		case "AirMount":
			return shop.GetCurrentAirMount();
		case "Hat":
			return shop.GetCurrentHat();
		case "Scarf":
			return shop.GetCurrentScarf();
		case "Snowboard":
			return shop.GetCurrentSnowboard();
		default:
			return null;
		}
	}

	public string GetAccessoryUnskinned(GearInfo gearInfo)
	{
		return gearInfo != null ? UnskinString(gearInfo.Prefab) : string.Empty;
	}

	public string GetSelectedAccessoryUnskinned(string accessoryType)
	{
		return GetAccessoryUnskinned(GetSelectedAccessory(accessoryType));
	}

	public Texture GetAccessorySkinTexture(GearInfo gearInfo)
	{
		return gearInfo != null ? GetAccessoryPrefabSkinTexture(gearInfo.Prefab) : null;
	}

	public Texture GetSelectedAccessorySkinTexture(string accessoryType)
	{
		return GetAccessorySkinTexture(GetSelectedAccessory(accessoryType));
	}

	/// <summary>
	/// The skin a gear's Prefab names; null when it names none.
	/// </summary>
	public Texture GetAccessoryPrefabSkinTexture(string prefab)
	{
		if (string.IsNullOrEmpty(prefab) || prefab.IndexOf(SKIN_SEPARATOR) < 0)
		{
			return null;
		}
		return LoadTexture(SKINS_PATH + prefab);
	}

	public Texture LoadBaseTexture(string accessoryType, GearInfo gearInfo)
	{
		return gearInfo != null ? LoadTexture(SKINS_PATH + UnskinString(gearInfo.Prefab)) : null;
	}

	public Texture LoadSelectedBaseTexture(string accessoryType)
	{
		return LoadBaseTexture(accessoryType, GetSelectedAccessory(accessoryType));
	}

	private Texture LoadTexture(string path)
	{
		Texture texture;
		if (!textures.TryGetValue(path, out texture))
		{
			texture = Resources.Load(path) as Texture;
			textures[path] = texture;
		}
		return texture;
	}

	private string GetEquipment()
	{
		Shop shop = MonoBehaviorSingletonCreate<Shop>.Instance;
		return Id(shop.GetCurrentCharacter()) + "," + Id(shop.GetCurrentHat()) + "," + Id(shop.GetCurrentScarf()) + "," + Id(shop.GetCurrentSnowboard()) + "," + Id(shop.GetCurrentJetpack()) + "," + Id(shop.GetCurrentSnowmobile()) + "," + Id(shop.GetCurrentAirMount());
	}

	private static int Id(ItemInfo item)
	{
		return item != null ? item.Id : -1;
	}
}
