/// <summary>
/// Sends the counted mission events, the shop's events and the run's distances through
/// GameEventDispatcher.
/// </summary>
public static class MissionEventFactory
{
	public static void DispatchMissionEvent(string name, int amount)
	{
		GameEventDispatcher.Dispatch(null, new MissionEvent(name, amount));
	}

	public static void DispatchShopItemEvent(string name, ItemInfo item)
	{
		GameEventDispatcher.Dispatch(null, new ShopItemEvent(name, item));
	}

	/// <summary>
	/// The whole metres the flags gathered since the last call (their *Partial fields) go to the
	/// missions as distance events, with the run's totals; the fractions stay for the next call.
	/// The air time and the run's play time go likewise as time events, in whole seconds.
	/// </summary>
	public static void DispatchRunProgress(AvatarFlags flags, VehicleType vehicleType)
	{
		DispatchDistance("reacheddistance", flags.travelledDistance, ref flags.travelledDistancePartial);
		DispatchDistance("noaccidentsdistance", flags.travelledDistanceSinceLastAccident, ref flags.travelledDistanceSinceLastAccidentPartial);
		DispatchDistance("sprintingdistance", flags.sprintingDistance, ref flags.sprintingDistancePartial);
		DispatchDistance("grinddistance", flags.grindDistance, ref flags.grindDistancePartial);
		DispatchDistance("reaperclosedistance", flags.reaperCloseDistance, ref flags.reaperCloseDistancePartial);
		DispatchTime("airtime", flags.airTime, ref flags.airTimeSent);
		DispatchTime("survivetime", GameLogic.PlayTime, ref flags.survivedTimeSent);
		DispatchTime("adrenalinetime", GameLogic.PlayTime, ref flags.adrenalineTimeSent);
		int vehiclePartial = (int)flags.vehicleDistancePartial;
		if (vehiclePartial > 0)
		{
			flags.vehicleDistancePartial -= vehiclePartial;
			GameEventDispatcher.Dispatch(null, new MissionVehicleDistanceEvent(vehicleType, (int)flags.vehicleDistance, vehiclePartial));
		}
	}

	private static void DispatchTime(string name, float total, ref int sent)
	{
		int whole = (int)total;
		if (whole > sent)
		{
			GameEventDispatcher.Dispatch(null, new MissionTimeEvent(name, whole, whole - sent));
			sent = whole;
		}
	}

	private static void DispatchDistance(string name, float total, ref float partial)
	{
		int whole = (int)partial;
		if (whole > 0)
		{
			partial -= whole;
			GameEventDispatcher.Dispatch(null, new MissionDistanceEvent(name, (int)total, whole));
		}
	}
}
