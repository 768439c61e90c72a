/*
 * Offers the incentive when no new missions arrived this session, the shop item's count is inside
 * the inclusive range, and an uncompleted in-game mission passes the optional type and vehicle
 * filters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopItemAmountMissionEvaluator : PriorityEvaluator
{
	MissionType[] missionTypes;
	VehicleType vehicleType;
	int shopItemId = 0;
	int minAmount = 0;
	int maxAmount = 0;

	public ShopItemAmountMissionEvaluator(int shopItemId, int minAmount , int maxAmount, MissionType[] missionTypes = null, VehicleType vehicleType = VehicleType.None)
	{
		this.shopItemId = shopItemId;
		this.minAmount = minAmount;
		this.maxAmount = maxAmount;
		this.missionTypes = missionTypes;
		this.vehicleType = vehicleType;
	}

	public override int Evaluate(Incentive incentive)
	{
		// New missions since session start suppress the incentive before any item or mission is
		// checked.
		if(MonoBehaviorSingleton<MissionsManager>.IsAvailable() && MonoBehaviorSingleton<MissionsManager>.Instance.GetNewMissionsSinceSessionStarted())
		{
			return -1;
		}

		ItemInfo item = MonoBehaviorSingletonCreate<Shop>.Instance.GetItem(shopItemId);
		if(item != null && item.Count>=minAmount && item.Count<=maxAmount)
		{
			List<Mission> missions = MonoBehaviorSingleton<MissionsManager>.Instance.GetActiveMissions();

			foreach( Mission m in missions)
			{
				if(!m.completed && m is MissionInGame)
				{
					MissionInGame mi = (MissionInGame)m;

					// A null or empty type list accepts every mission type.
					if(missionTypes != null && missionTypes.Length>0 && Array.IndexOf(missionTypes, mi.missionType) < 0)
						continue;

					// VehicleType.None skips this filter. Otherwise the enum's name must equal
					// usingVehicleId, ignoring case.
					if(vehicleType != VehicleType.None && !String.Equals(mi.usingVehicleId, vehicleType.ToString(), StringComparison.InvariantCultureIgnoreCase))
						continue;

					// The first mission that passes both filters is enough; an empty list or no
					// match falls through to -1.
					return incentive.Priority;
				}
			}
		}		
			
		return -1;	
	}
}
