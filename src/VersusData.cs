/*
 * Serializable settings for a versus race, plus a component that checks and presents its entry
 * requirement. The data classes hold rewards, boundary-marker and item-placer tuning, and the
 * track description: chunk ids, seed, length, item bundle ids, weather and vehicle. VersusData
 * maps its single requirement type to a shop item, a localized description and an icon. A
 * PlayerLevel requirement compares the player's level, an item requirement compares that item's
 * upgrade count, and any other type passes.
 */
using System;
using UnityEngine;

[Serializable]
public class VersusRequirementsData
{
	public VersusRequirementType requirement;

	public int value;
}
[Serializable]
public class VersusRewardData
{
	public RewardsManager.RewardType rewardType;

	public int itemId;

	public int amount;
}
[Serializable]
public class VersusBoundaryMarkersPlacerData
{
	/// <summary>
	/// Default marker ids; the first slot differs from the other three.
	/// </summary>
	public string[] itemIds = new string[4]
	{
		"tooth1",
		"tooth2",
		"tooth2",
		"tooth2"
	};

	public float separationBetweenItems = 20f;

	public float sidewallDistance = 2.5f;
}
[Serializable]
public class VersusTrapsPlacerData
{
	public int averageSeparationMeters = 20;

	public float startingDistanceWithoutItems = 300f;

	public int maxItemsInGroup = 40;

	/// <summary>
	/// Group distance bounds default to zero unless set in the serialized data; the same holds in
	/// the placer classes below.
	/// </summary>
	public float minDistanceBetweenGroups;

	public float maxDistanceBetweenGroups;
}
[Serializable]
public class VersusTrapsBundlePlacerTrackData
{
	public int averageSeparationMeters = 80;

	public float startingDistanceWithoutItems = 300f;

	public int maxItemsInGroup = 10;

	public float minDistanceBetweenGroups;

	public float maxDistanceBetweenGroups;
}
[Serializable]
public class VersusTrapsBundlePlacerCaveWallData
{
	public int averageSeparationMeters = 80;

	public float startingDistanceWithoutItems = 300f;

	public int maxItemsInGroup = 10;

	public float minDistanceBetweenGroups;

	public float maxDistanceBetweenGroups;
}
[Serializable]
public class VersusTrapsBundlePlacerCaveCeilingData
{
	public int averageSeparationMeters = 80;

	public float startingDistanceWithoutItems = 300f;

	public int maxItemsInGroup = 10;

	public float minDistanceBetweenGroups;

	public float maxDistanceBetweenGroups;
}
[Serializable]
public class VersusNitrosPlacerData
{
	public int averageSeparationMeters = 50;

	public float startingDistanceWithoutItems = 300f;

	public int maxItemsInGroup = 3;

	public float minDistanceBetweenGroups;

	public float maxDistanceBetweenGroups;

	/// <summary>
	/// Floor distance bounds also default to zero.
	/// </summary>
	public float minFloorDistance;

	public float maxFloorDistance;
}
[Serializable]
public class VersusTrackData
{
	/// <summary>
	/// Default chunk ids available to the versus track.
	/// </summary>
	public string[] chunksIds = new string[8]
	{
		"VersusStart",
		"VersusEnd",
		"VersusCurve1",
		"VersusCurve2",
		"VersusSlope1",
		"VersusSlope2",
		"VersusStraight1",
		"VersusStraight2"
	};

	public int seed;

	public int length;

	public string[] itemsIds;

	public string[] itemsTrackBundlesIds;

	public string[] itemsCaveWallBundlesIds;

	public string[] itemsCaveCeilingBundlesIds;

	public WeatherType weather;

	public int weatherLevel;
	
	public VehicleType vehicle;
}

public class VersusData : MonoBehaviour
{
	public string id;

	public VersusRequirementsData requirements;

	public VersusRewardData reward1;

	public VersusRewardData reward2;

	public VersusTrackData track;

	public VersusBoundaryMarkersPlacerData boundaryMarkersPlacer;

	public VersusTrapsPlacerData trapsPlacer;

	public VersusTrapsBundlePlacerTrackData trapsBundlePlacerTrack;

	public VersusTrapsBundlePlacerCaveWallData trapsBundlePacerCaveWall;

	public VersusTrapsBundlePlacerCaveCeilingData trapsBundlePacerCaveCeiling;

	public VersusNitrosPlacerData nitrosPlacer;

	/// <summary>
	/// Shop item whose upgrade count a requirement is measured against; PlayerLevel and unlisted
	/// types return null.
	/// </summary>
	public ItemInfo GetItemInfoForRequirement()
	{
		VersusRequirementType requirement = requirements.requirement;
		switch (requirement)
		{
		case VersusRequirementType.SnowballLevel:
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(103);
		case VersusRequirementType.JetpackLevel:
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(101);
		case VersusRequirementType.SnowmobileLevel:
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(104);
		case VersusRequirementType.MagnetLevel:
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(106);
		case VersusRequirementType.LuckLevel:
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(108);
		case VersusRequirementType.WarpDriveLevel:
			return MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(105);
		default:
			return null;
		}
	}

	/// <summary>
	/// Example: a JetpackLevel requirement with value 3 passes once the item returned for
	/// JetpackLevel has 3 or more upgrades; a type with no item always passes.
	/// </summary>
	public bool ValidateRequirements()
	{
		VersusRequirementType requirement = requirements.requirement;
		int value = requirements.value;
		if (requirement == VersusRequirementType.PlayerLevel)
		{
			return PlayerAccount.GameData.Level >= value;
		}
		ItemInfo itemInfoForRequirement = GetItemInfoForRequirement();
		if (itemInfoForRequirement != null)
		{
			return itemInfoForRequirement.Upgrades >= value;
		}
		return true;
	}

	/// <summary>
	/// Formats value into the localized "Versus" template for the requirement; unlisted types give
	/// an empty string.
	/// </summary>
	public string GetRequirementDescription()
	{
		VersusRequirementType requirement = requirements.requirement;
		int value = requirements.value;
		switch (requirement)
		{
		case VersusRequirementType.PlayerLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresLevel", "!BAD_TEXT!"), value);
		case VersusRequirementType.SnowballLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresSnowball", "!BAD_TEXT!"), value);
		case VersusRequirementType.JetpackLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresJetpack", "!BAD_TEXT!"), value);
		case VersusRequirementType.SnowmobileLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresSnowmobile", "!BAD_TEXT!"), value);
		case VersusRequirementType.MagnetLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresMagnet", "!BAD_TEXT!"), value);
		case VersusRequirementType.LuckLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresLuck", "!BAD_TEXT!"), value);
		case VersusRequirementType.WarpDriveLevel:
			return string.Format(GUI3DLocalization.Instance.GetText("Versus", "RequieresWarpDrive", "!BAD_TEXT!"), value);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Casts the looked-up skin id to GUI3DSkinType; unlisted types fall back to Flag.
	/// </summary>
	public GUI3DSkinType GetRequirementIcon()
	{
		switch (requirements.requirement)
		{
		case VersusRequirementType.PlayerLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("AvatarHDHeads", "FredHead").id;
		case VersusRequirementType.SnowballLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("ShopHDIcons", "Snowball").id;
		case VersusRequirementType.JetpackLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("ShopHDIcons", "Jetpack").id;
		case VersusRequirementType.SnowmobileLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("ShopHDIcons", "Snowmobile").id;
		case VersusRequirementType.MagnetLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("ShopHDIcons", "Magnet").id;
		case VersusRequirementType.LuckLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("ShopHDIcons", "Luck").id;
		case VersusRequirementType.WarpDriveLevel:
			return (GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("ShopHDIcons", "WArp").id;
		default:
			return GUI3DSkinType.Flag;
		}
	}
}
