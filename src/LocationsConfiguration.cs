/*
 * Holds one LocationConfiguration per location and returns the one matching a LocationType, or
 * null for any other location value.
 */
using System;

[Serializable]
public class LocationsConfiguration
{
	public LocationConfiguration configurationFrozenLane;
	public LocationConfiguration configurationIcyCaves;
	public LocationConfiguration configurationDangerCliffs;

	public LocationConfiguration GetConfiguration(LocationType location)
	{
		switch (location)
		{
			case LocationType.FrozenLane:
				return configurationFrozenLane;
			case LocationType.IcyCaves:
				return configurationIcyCaves;
			case LocationType.DangerCliffs:
				return configurationDangerCliffs;
		}
		return null;
	}
}
