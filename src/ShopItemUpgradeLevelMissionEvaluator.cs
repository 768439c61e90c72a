/*
 * Offers the incentive when no new missions arrived this session, the shop item's upgrade level is
 * inside the inclusive range, and an uncompleted in-game mission passes the optional type and
 * vehicle filters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopItemUpgradeLevelMissionEvaluator : PriorityEvaluator
{
	MissionType[] missionTypes;
	VehicleType vehicleType;
	int shopItemId = 0;
	int minLevel = 0;
	int maxLevel = 0;

	public ShopItemUpgradeLevelMissionEvaluator(int shopItemId, int minLevel , int maxLevel, MissionType[] missionTypes = null, VehicleType vehicleType = VehicleType.None)
	{
		this.shopItemId = shopItemId;
		this.minLevel = minLevel;
		this.maxLevel = maxLevel;
		this.missionTypes = missionTypes;
		this.vehicleType = vehicleType;
	}

	public override int Evaluate(Incentive incentive)
	{
		// New missions since session start return -1 before the item or any mission is examined.
		if(MonoBehaviorSingleton<MissionsManager>.IsAvailable() && MonoBehaviorSingleton<MissionsManager>.Instance.GetNewMissionsSinceSessionStarted())
		{
			return -1;
		}

		ItemInfo item = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(shopItemId);
		if(item != null && item.Upgrades>=minLevel && item.Upgrades<=maxLevel)
		{
			List<Mission> missions = MonoBehaviorSingleton<MissionsManager>.Instance.GetActiveMissions();
			
			foreach( Mission m in missions)
			{
				if(!m.completed && m is MissionInGame)
				{
					MissionInGame mi = (MissionInGame)m;
					
					// A null or empty type list applies no type filter.
					if(missionTypes != null && missionTypes.Length>0 && Array.IndexOf(missionTypes, mi.missionType) < 0)
						continue;

					// VehicleType.None applies no vehicle filter. Otherwise the enum name is
					// compared to usingVehicleId case-insensitively.
					if(vehicleType != VehicleType.None && !String.Equals(mi.usingVehicleId, vehicleType.ToString(), StringComparison.InvariantCultureIgnoreCase))
						continue;
					
					// Returns on the first mission that passes; with none, it falls through to -1.
					return incentive.Priority;
				}
			}
		}		
			
		return -1;	
	}
}
