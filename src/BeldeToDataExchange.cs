/*
 * Plain data classes that carry a challenge's mission settings and play requirements between a
 * decoded JSON Hashtable and a string dictionary ready to send. Each class fills its fields in its
 * Hashtable constructor, reading every key through MiniJSONUtils. Encode goes the other way and
 * writes the same keys through the matching SetXIfNotDefault helper. Enums travel as their int
 * values and are cast back on read. BeldeToMission also has Validate, which checks the mission
 * fields that must be set before the mission is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * This classes are used exclusively to wrap around BeldeToData, to make it suitable for the
 * JSON transfer format. These classes must be dealt with care.
 */
[Serializable]
public class BeldeToMission
{
    /// <summary>
    /// Sent and stored as an int; MissionType.None fails Validate.
    /// </summary>
    public MissionType MissionType;                 // DB: MissionType: DEFAULT(0)
    public int MissionAmount;                       // DB: MissionAmount: DEFAULT(0)
    public int MissionAmountProgress;               // DB: MissionAmountProgress: DEFAULT(0)
    public MissionIconType MissionIconType;         // DB: MissionIconType: DEFAULT(0)
    public bool MissionSingleEvent;                 // DB: MissionSingleEvent: DEFAULT(0)
    public bool MissionSingleLife;                  // DB: MissionSingleLife: DEFAULT(false)
    public string MissionAvatarState;               // DB: MissionAvatarState: DEFAULT('')
    public string MissionUsingVehicleId;            // DB: MissionUsingVehicleId: DEFAULT('')
    public string MissionItemId;                    // DB: MissionItemId: DEFAULT('')
    public string MissionItemTag;                   // DB: MissionItemTag: DEFAULT('')
    public ItemType MissionItemType;                // DB: MissionItemType: DEFAULT(0)
    public NpcType MissionNpcType;                  // DB: MissionNpcType: DEFAULT(0)
    public int MissionAdrenalineMultiplier;         // DB: MissionAdrenalineMultiplier: DEFAULT(0)

    /// <summary>
    /// Leaves every field at its C# default, so the string fields are null here, while the
    /// Hashtable constructor passes string.Empty as their fallback.
    /// </summary>
    public BeldeToMission()
    {
    }

    /// <summary>
    /// Reads each field by key from a decoded JSON object. Enum fields are read as ints and cast,
    /// and a cast from int to enum never throws in C#, so a number with no matching member still
    /// becomes a value of that enum type.
    /// </summary>
    public BeldeToMission(Hashtable ht)
    {
        MissionType = (MissionType)MiniJSONUtils.GetInt32(ht, "MissionType");
        MissionAmount = MiniJSONUtils.GetInt32(ht, "MissionAmount");
        MissionAmountProgress = MiniJSONUtils.GetInt32(ht, "MissionAmountProgress");
        MissionIconType = (MissionIconType)MiniJSONUtils.GetInt32(ht, "MissionIconType");
        MissionSingleEvent = MiniJSONUtils.GetBool(ht, "MissionSingleEvent");
        MissionSingleLife = MiniJSONUtils.GetBool(ht, "MissionSingleLife");
        MissionAvatarState = MiniJSONUtils.GetString(ht, "MissionAvatarState", string.Empty);
        MissionUsingVehicleId = MiniJSONUtils.GetString(ht, "MissionUsingVehicleId", string.Empty);
        MissionItemId = MiniJSONUtils.GetString(ht, "MissionItemId", string.Empty);
        MissionItemTag = MiniJSONUtils.GetString(ht, "MissionItemTag", string.Empty);
        MissionItemType = (ItemType) MiniJSONUtils.GetInt32(ht, "MissionItemType");
        MissionNpcType = (NpcType)MiniJSONUtils.GetInt32(ht, "MissionNpcType");
        MissionAdrenalineMultiplier = MiniJSONUtils.GetInt32(ht, "MissionAdrenalineMultiplier");
    }

    /// <summary>
    /// Builds the outgoing key/value map with exactly the keys the Hashtable constructor reads. The
    /// string fields pass string.Empty as the default, which is the same fallback the constructor
    /// uses. When a field is added, put it in both places with the same key.
    /// </summary>
    public Dictionary<string, string> Encode()
    {
        var res = new Dictionary<string, string>();
        
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionType", (int) MissionType);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionAmount", MissionAmount);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionAmountProgress", MissionAmountProgress);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionIconType", (int)MissionIconType);
        MiniJSONUtils.SetBoolIfNotDefault(res, "MissionSingleEvent", MissionSingleEvent);
        MiniJSONUtils.SetBoolIfNotDefault(res, "MissionSingleLife", MissionSingleLife);
        MiniJSONUtils.SetStringIfNotDefault(res, "MissionAvatarState", MissionAvatarState, string.Empty);
        MiniJSONUtils.SetStringIfNotDefault(res, "MissionUsingVehicleId", MissionUsingVehicleId, string.Empty);
        MiniJSONUtils.SetStringIfNotDefault(res, "MissionItemId", MissionItemId, string.Empty);
        MiniJSONUtils.SetStringIfNotDefault(res, "MissionItemTag", MissionItemTag, string.Empty);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionItemType", (int)MissionItemType);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionNpcType", (int)MissionNpcType);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MissionAdrenalineMultiplier", MissionAdrenalineMultiplier);

        return res;
    }

    /// <summary>
    /// Runs the checks in a fixed order and stops at the first failure, returning that check's
    /// message in error; error is string.Empty only on success. A type of None fails before the
    /// amounts are looked at. MissionAmount and MissionAmountProgress must both be at least 1, so
    /// MissionAmount 5 with MissionAmountProgress 0 fails with the progress message.
    /// </summary>
    public bool Validate(out string error)
    {
        if (MissionType == MissionType.None)
        {
            error = "Invalid Mission Type";
            return false;
        }

        if (MissionIconType == MissionIconType.None)
        {
            error = "Invalid Mission Icon";
            return false;
        }

        if (MissionAmount <= 0)
        {
            error = "Invalid Mission Amount";
            return false;
        }

        if (MissionAmountProgress <= 0)
        {
            error = "Invalid Mission Amount Progress";
            return false;
        }

        error = string.Empty;
        return true;
    }
}

/// <summary>
/// Conditions a challenge run is played under: track, vehicle, weather, death, time and distance
/// limits, bomb settings, and which enemies and traps are switched off.
/// </summary>
[Serializable]
public class BeldeToRequirements
{
    public BeldeToTrackType TrackType;          // DB: TrackType: DEFAULT(0)
    /// <summary>
    /// TrackLevel, Vehicle and WeatherId are the only fields whose fallback is a named enum member
    /// rather than the helper's plain default. That member appears in both the constructor and
    /// Encode, and the two must be changed together.
    /// </summary>
    public BeldeToTrackLevel TrackLevel;        // DB: TrackLevel: DEFAULT(SNOW)
    public int MaxDeaths;                       // DB: MaxDeaths: DEFAULT(0)
    public BeldeToVehicleType Vehicle;          // DB: Vehicle: DEFAULT(SNOWMOBILE)
    public string VehicleShopItemId;            // DB: VehicleShopItemId: DEFAULT('')
    public bool VehicleIndestructible;          // DB: VehicleIndestructible: DEFAULT(false)
    public BeldeToWeatherType WeatherId;        // DB: WeatherId: DEFAULT(SNOW)
    public int WeatherLevel;                    // DB: WeatherLevel: DEFAULT(0)
    public int MaxTime;                         // DB: MaxTime: DEFAULT(0)
    public int MaxDistance;                     // DB: MaxDistance: DEFAULT(0)
    public BeldeToBombType BombType;            // DB: BombType: DEFAULT(NONE)
    public int BombDuration;                    // DB: BombDuration: DEFAULT(0)
    public bool DisablePenguin;                 // DB: DisablePenguin: DEFAULT(false)
    public bool DisableBombPenguin;             // DB: DisableBombPenguin: DEFAULT(false)
    public bool DisableSpearEskimo;             // DB: DisableSpearEskimo: DEFAULT(false)
    public bool DisableNpcSingleEskimo;         // DB: DisableNpcSingleEskimo: DEFAULT(false)
    public bool DisableNpcDoubleEskimo;         // DB: DisableNpcDoubleEskimo: DEFAULT(false)
    public bool DisableNpcEskimoCarrier;        // DB: DisableNpcEskimoCarrier: DEFAULT(false)
    public bool DisableNpcEskimoBombs;          // DB: DisableNpcEskimoBombs: DEFAULT(false)
    public bool DisableAllTraps;                // DB: DisableAllTraps: DEFAULT(false)

    public BeldeToRequirements()
    {
    }

    /// <summary>
    /// Only the TrackLevel, Vehicle and WeatherId reads pass an explicit fallback, SNOW, SNOWMOBILE
    /// and SNOW respectively, and VehicleShopItemId passes string.Empty. All other reads rely on
    /// the helper's own default.
    /// </summary>
    public BeldeToRequirements(Hashtable ht)
    {
        TrackType = (BeldeToTrackType)MiniJSONUtils.GetInt32(ht, "TrackType");
        TrackLevel = (BeldeToTrackLevel)MiniJSONUtils.GetInt32(ht, "TrackLevel", (int)BeldeToTrackLevel.SNOW);
        MaxDeaths = MiniJSONUtils.GetInt32(ht, "MaxDeaths");
        Vehicle = (BeldeToVehicleType)MiniJSONUtils.GetInt32(ht, "Vehicle", (int)BeldeToVehicleType.SNOWMOBILE);
        VehicleShopItemId = MiniJSONUtils.GetString(ht, "VehicleShopItemId", string.Empty);
        VehicleIndestructible = MiniJSONUtils.GetBool(ht, "VehicleIndestructible");
        WeatherId = (BeldeToWeatherType)MiniJSONUtils.GetInt32(ht, "WeatherId", (int)BeldeToWeatherType.SNOW);
        WeatherLevel = MiniJSONUtils.GetInt32(ht, "WeatherLevel");
        MaxTime = MiniJSONUtils.GetInt32(ht, "MaxTime");
        MaxDistance = MiniJSONUtils.GetInt32(ht, "MaxDistance");
        BombType = (BeldeToBombType)MiniJSONUtils.GetInt32(ht, "BombType");
        BombDuration = MiniJSONUtils.GetInt32(ht, "BombDuration");
        DisablePenguin = MiniJSONUtils.GetBool(ht, "DisablePenguin");
        DisableBombPenguin = MiniJSONUtils.GetBool(ht, "DisableBombPenguin");
        DisableSpearEskimo = MiniJSONUtils.GetBool(ht, "DisableSpearEskimo");
        DisableNpcSingleEskimo = MiniJSONUtils.GetBool(ht, "DisableNpcSingleEskimo");
        DisableNpcDoubleEskimo = MiniJSONUtils.GetBool(ht, "DisableNpcDoubleEskimo");
        DisableNpcEskimoCarrier = MiniJSONUtils.GetBool(ht, "DisableNpcEskimoCarrier");
        DisableNpcEskimoBombs = MiniJSONUtils.GetBool(ht, "DisableNpcEskimoBombs");
        DisableAllTraps = MiniJSONUtils.GetBool(ht, "DisableAllTraps");
    }

    /// <summary>
    /// Mirrors the constructor key for key. The TrackLevel, Vehicle and WeatherId writes pass the
    /// same named members the constructor's reads use as fallbacks.
    /// </summary>
    public Dictionary<string, string> Encode()
    {
        var res = new Dictionary<string, string>();

        MiniJSONUtils.SetInt32IfNotDefault(res, "TrackType", (int)TrackType);
        MiniJSONUtils.SetInt32IfNotDefault(res, "TrackLevel", (int)TrackLevel, (int)BeldeToTrackLevel.SNOW);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MaxDeaths", MaxDeaths);
        MiniJSONUtils.SetInt32IfNotDefault(res, "Vehicle", (int)Vehicle, (int)BeldeToVehicleType.SNOWMOBILE);
        MiniJSONUtils.SetStringIfNotDefault(res, "VehicleShopItemId", VehicleShopItemId, string.Empty);
        MiniJSONUtils.SetBoolIfNotDefault(res, "VehicleIndestructible", VehicleIndestructible);
        MiniJSONUtils.SetInt32IfNotDefault(res, "WeatherId", (int)WeatherId, (int)BeldeToWeatherType.SNOW);
        MiniJSONUtils.SetInt32IfNotDefault(res, "WeatherLevel", WeatherLevel);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MaxTime", MaxTime);
        MiniJSONUtils.SetInt32IfNotDefault(res, "MaxDistance", MaxDistance);
        MiniJSONUtils.SetInt32IfNotDefault(res, "BombType", (int)BombType);
        MiniJSONUtils.SetInt32IfNotDefault(res, "BombDuration", BombDuration);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisablePenguin", DisablePenguin);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableBombPenguin", DisableBombPenguin);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableSpearEskimo", DisableSpearEskimo);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableNpcSingleEskimo", DisableNpcSingleEskimo);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableNpcDoubleEskimo", DisableNpcDoubleEskimo);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableNpcEskimoCarrier", DisableNpcEskimoCarrier);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableNpcEskimoBombs", DisableNpcEskimoBombs);
        MiniJSONUtils.SetBoolIfNotDefault(res, "DisableAllTraps", DisableAllTraps);
        return res;
    }
}
