/*
 * Per-location percent weights for the cliff, flat and cave segment flavors. GetFlavor picks one
 * cumulatively: with Cliff 30 and Flat 50, a roll of 70 misses Cliff, becomes 40, and is below 50,
 * so the result is Flat.
 */
using System;
using UnityEngine;

[Serializable]
public class LocationConfiguration
{
	public int probabilityCliff;
	public int probabilityFlat;
	public int probabilityCave;

	public FlavorType GetFlavor(RandomGenerator randomGenerator)
	{
		int rv = randomGenerator.Range(0, 100);
		if (rv < probabilityCliff && probabilityCliff > 0)
		{
			return FlavorType.Cliff;
		}
		rv -= probabilityCliff;
		if(rv < probabilityFlat && probabilityFlat > 0)
		{
			return FlavorType.Flat;
		}
		rv -= probabilityFlat;
		if (rv < probabilityCave && probabilityCave > 0)
		{
			return FlavorType.Cave;
		}
		// A roll not taken by any of the three weights falls through to Flat.
		rv -= probabilityCave;
		// Impossible case for testing
		return FlavorType.Flat;
	}
}
