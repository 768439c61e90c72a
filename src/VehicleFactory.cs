/*
 * Loads and instantiates prefabs for the bird, snowmobile, snowball and jetpack from Resources.
 * Initialize rebuilds three dictionaries, records mob-mission overrides, then caches one prefab
 * per type. GetVehiclePath picks the prefab name in this order: a mob gear override, then a
 * skin-id override, then a fixed name for the snowball, and otherwise the player's selected
 * accessory. CreateVehicle instantiates either a CharacterCustomization prefab or the cached one,
 * may swap in a high-quality material, reskins with a texture chosen by the same override order,
 * and registers the vehicle's materials with the lighting manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleFactory : MonoBehaviorSingleton<VehicleFactory>
{
	/// <summary>
	/// Cached prefab per type, filled by LoadVehicle; it can hold null if both the resolved path
	/// and the default path fail to load.
	/// </summary>
	private Dictionary<VehicleType, GameObject> prefabs;

	/// <summary>
	/// Gear item forced by the current mob mission; it takes precedence over the player's selection
	/// for both prefab name and skin texture.
	/// </summary>
	private Dictionary<VehicleType, GearInfo> vehicleAliasGearInfo;

	/// <summary>
	/// Prefab-name override that is used without reskinning; set to the bomb jetpack for timed bomb
	/// missions.
	/// </summary>
	private Dictionary<VehicleType, string> vehicleAliasSkinId;

	protected override void Initialize()
	{
		prefabs = new Dictionary<VehicleType, GameObject>();
		vehicleAliasGearInfo = new Dictionary<VehicleType, GearInfo>();
		vehicleAliasSkinId = new Dictionary<VehicleType, string>();
		// Overrides are recorded before the loads because LoadVehicle resolves its paths through
		// them.
		UpdateVehicleAliasFromMob();
		LoadVehicle(VehicleType.Bird);
		LoadVehicle(VehicleType.Snowmobile);
		LoadVehicle(VehicleType.Snowball);
		LoadVehicle(VehicleType.Jetpack);
	}

	public GearInfo GetVehicleAliasGearInfo(VehicleType vehicleType)
	{
		if (vehicleAliasGearInfo.ContainsKey(vehicleType))
		{
			return vehicleAliasGearInfo[vehicleType];
		}
		return null;
	}

	/// <summary>
	/// Runs only in mob mode. A required vehicle whose shop item id parses as an integer and
	/// resolves to a GearInfo maps that gear to the matching VehicleType; a non-numeric id or a
	/// non-gear item adds no gear override. A timed bomb mission separately sets the jetpack skin
	/// override.
	/// </summary>
	private void UpdateVehicleAliasFromMob()
	{
		if (GameModeManager.GetMode() != GameMode.Mob)
		{
			return;
		}
		int result;
		if (MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle != BeldeToVehicleType.NONE && MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle != 0 && MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.VehicleShopItemId != string.Empty && int.TryParse(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.VehicleShopItemId, out result))
		{
			ItemInfo item = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(result);
			if (item is GearInfo)
			{
				GearInfo value = (GearInfo)item;
				switch (MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle)
				{
				case BeldeToVehicleType.BIRD:
					vehicleAliasGearInfo[VehicleType.Bird] = value;
					break;
				case BeldeToVehicleType.JETPACK:
					vehicleAliasGearInfo[VehicleType.Jetpack] = value;
					break;
				case BeldeToVehicleType.SNOWBALL:
					vehicleAliasGearInfo[VehicleType.Snowball] = value;
					break;
				case BeldeToVehicleType.SNOWMOBILE:
					vehicleAliasGearInfo[VehicleType.Snowmobile] = value;
					break;
				}
			}
		}
		if (MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.BombType == BeldeToBombType.TIMED_BOMB_MISSION)
		{
			vehicleAliasSkinId[VehicleType.Jetpack] = "BombJetpack";
		}
	}

	/// <summary>
	/// Initialize creates new dictionaries, so overrides from an earlier mission do not carry over.
	/// </summary>
	public void ReloadVehicles()
	{
		Initialize();
	}

	/// <summary>
	/// Example: a snowmobile with no overrides gives "Character/Snowmobile/" plus the selected
	/// "snowmobileID" accessory name; a jetpack in a timed bomb mission gives
	/// "Character/Jetpack/BombJetpack".
	/// </summary>
	public string GetVehiclePath(VehicleType vehicleType)
	{
		string prefabName;
		if (vehicleAliasGearInfo.ContainsKey(vehicleType))
		{
			prefabName = MonoBehaviorSingleton<AccessoryManager>.Instance.GetAccessoryUnskinned(vehicleAliasGearInfo[vehicleType]);
		}
		else if (vehicleAliasSkinId.ContainsKey(vehicleType))
		{
			prefabName = vehicleAliasSkinId[vehicleType];
		}
		else if (vehicleType == VehicleType.Snowball)
		{
			prefabName = "Snowball";
		}
		else
		{
			string vehicleAccesoryType = GetVehicleAccesoryType(vehicleType);
			prefabName = MonoBehaviorSingleton<AccessoryManager>.Instance.GetSelectedAccessoryUnskinned(vehicleAccesoryType);
		}
		string prefabRootPath = GetPrefabRootPath(vehicleType);
		return prefabRootPath + prefabName;
	}

	/// <summary>
	/// If the resolved path does not load, it logs a warning and caches the type's default prefab
	/// instead.
	/// </summary>
	public void LoadVehicle(VehicleType vehicleType)
	{
		string vehiclePath = GetVehiclePath(vehicleType);
		GameObject gameObject = Resources.Load(vehiclePath) as GameObject;
		if (gameObject != null)
		{
			prefabs[vehicleType] = gameObject;
			return;
		}
		Debug.LogWarning("Could not load vehicle prefab " + vehicleType + " in path '" + vehiclePath + "', switching to default");
		string defaultPrefabPath = GetDefaultPrefabPath(vehicleType);
		prefabs[vehicleType] = (Resources.Load(defaultPrefabPath) as GameObject);
	}

	public Vehicle CreateVehicle(VehicleType vehicleType, CharacterCustomization customization = null)
	{
		return CreateVehicle(vehicleType, Vector3.zero, Quaternion.identity, customization);
	}

	public Vehicle CreateVehicle(VehicleType vehicleType, Vector3 pos, Quaternion rot, CharacterCustomization customization = null)
	{
		Vehicle result = null;
		string vehicleAccesoryType = GetVehicleAccesoryType(vehicleType);
		GameObject gameObject = null;
		Texture texture = null;
		bool reskin = false;
		// Customization supplies a prefab and skin only for the snowmobile, jetpack and bird, and
		// asks for a reskin only when both are present.
		if (customization != null)
		{
			switch (vehicleType)
			{
			case VehicleType.Snowmobile:
				gameObject = customization.snowmobilePrefab;
				texture = customization.snowmobileSkin;
				break;
			case VehicleType.Jetpack:
				gameObject = customization.jetpackPrefab;
				texture = customization.jetpackSkin;
				break;
			case VehicleType.Bird:
				gameObject = customization.birdPrefab;
				texture = customization.birdSkin;
				break;
			}
			if ((bool)gameObject && (bool)texture)
			{
				reskin = true;
			}
		}
		// Uses the cached prefab when customization gave none. The snowball has an empty accessory
		// type, so it skips this texture selection.
		if (!gameObject)
		{
			if (prefabs.ContainsKey(vehicleType))
			{
				gameObject = prefabs[vehicleType];
			}
			if ((bool)gameObject && vehicleAccesoryType != string.Empty)
			{
				if (vehicleAliasGearInfo.ContainsKey(vehicleType))
				{
					reskin = true;
					texture = MonoBehaviorSingleton<AccessoryManager>.Instance.GetAccessorySkinTexture(vehicleAliasGearInfo[vehicleType]);
					// When no skin texture exists for the mission gear, its base texture is loaded
					// instead.
					if (!texture)
					{
						texture = MonoBehaviorSingleton<AccessoryManager>.Instance.LoadBaseTexture(vehicleAccesoryType, vehicleAliasGearInfo[vehicleType]);
					}
				}
				else if (vehicleAliasSkinId.ContainsKey(vehicleType))
				{
					// A skin-id override names a complete prefab, so no texture is applied.
					reskin = false;
					texture = null;
				}
				else
				{
					reskin = true;
					texture = MonoBehaviorSingleton<AccessoryManager>.Instance.GetSelectedAccessorySkinTexture(vehicleAccesoryType);
					if (!texture)
					{
						texture = MonoBehaviorSingleton<AccessoryManager>.Instance.LoadSelectedBaseTexture(vehicleAccesoryType);
					}
				}
			}
		}
		if ((bool)gameObject)
		{
			// GetComponent returns null when the instantiated object has no Vehicle, which the
			// following checks on result test for.
			result = ((GameObject)Object.Instantiate(gameObject, pos, rot)).GetComponent<Vehicle>();
			// With high-quality shading, every listed renderer gets the vehicle's high-quality
			// material as its shared material.
			if ((bool)result && (bool)result.highQualityMaterial && QualityManager.HasHighQualityShading())
			{
				for (int i = 0; i < result.vehicleRenderers.Length; i++)
				{
					result.vehicleRenderers[i].sharedMaterial = result.highQualityMaterial;
				}
			}
			if (reskin && (bool)texture)
			{
				CharBuilder.RecursiveReskin(result.transform, texture, true);
			}
			if ((bool)result)
			{
				result.RegisterUsedMaterialsInLightningManager();
			}
		}
		else
		{
			Debug.LogWarning("Could not instantiate vehicle " + vehicleType);
		}
		return result;
	}

	/// <summary>
	/// These names equal the DEFAULT constants in VehicleSkinIds; unknown types give an empty path.
	/// </summary>
	private static string GetDefaultPrefabPath(VehicleType vehicleType)
	{
		switch (vehicleType)
		{
		case VehicleType.Jetpack:
			return GetPrefabRootPath(vehicleType) + "BasicJetpack";
		case VehicleType.Snowmobile:
			return GetPrefabRootPath(vehicleType) + "BasicSnowmobile";
		case VehicleType.Bird:
			return GetPrefabRootPath(vehicleType) + "Bird";
		case VehicleType.Snowball:
			return GetPrefabRootPath(vehicleType) + "Snowball";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Accessory slot key for a type; an empty string means no selectable accessory, which makes
	/// CreateVehicle skip texture selection.
	/// </summary>
	public static string GetVehicleAccesoryType(VehicleType type)
	{
		switch (type)
		{
		case VehicleType.Jetpack:
			return "jetpackID";
		case VehicleType.Snowmobile:
			return "snowmobileID";
		case VehicleType.Bird:
			return "birdID";
		case VehicleType.Snowball:
			return string.Empty;
		default:
			return string.Empty;
		}
	}

	private static string GetPrefabRootPath(VehicleType vehicleType)
	{
		switch (vehicleType)
		{
		case VehicleType.Jetpack:
			return "Character/Jetpack/";
		case VehicleType.Snowmobile:
			return "Character/Snowmobile/";
		case VehicleType.Bird:
			return "Character/Bird/";
		case VehicleType.Snowball:
			return "Character/Snowball/";
		default:
			return string.Empty;
		}
	}
}
