/*
 * One difficulty's segments, loaded from SegmentsLoader per flavor (cliff, flat or cave) and
 * picked at random by weight. Init loads up front only the flavors whose location probability is
 * positive. GetAssetsByFlavor loads any other flavor on its first request, and the Init flags keep
 * a flavor from loading twice. Loading reassigns each segment's probability so that every mesh
 * variant, rather than every segment, is equally likely.
 */
using UnityEngine;

public class SegmentAssetGroup
{

	private Segment[] cliff;
	private Segment[] flat;
	private Segment[] cave;
	private bool cliffInit = false;
	private bool flatInit = false;
	private bool caveInit = false;

	private string groupId;

	public SegmentAssetGroup(string groupId)
	{
		this.groupId = groupId;
	}


	public void Init(LocationConfiguration locationConfiguration)
	{
		if (locationConfiguration.probabilityCliff > 0)
		{
			cliff = InitFlavor("Cliff");
			cliffInit = true;
		}
		if (locationConfiguration.probabilityFlat > 0)
		{
			flat = InitFlavor("Flat");
			flatInit = true;
		}
		if (locationConfiguration.probabilityCave > 0)
		{
			cave = InitFlavor("Cave");
			caveInit = true;
		}
	}

	private Segment[] InitFlavor(string subGroupId)
	{
		Segment[] segments = SegmentsLoader.GetGroup(groupId, subGroupId);

		// A plain segment counts as 1 and a sequence counts its items sets, at least 1. A sequence
		// with null itemsSets counts as 0 and later gets probability 0.
		int numberOfMeshes = 0;
		foreach (Segment segment in segments)
		{
			if (segment is SegmentSequence)
			{
				if (((segment as SegmentSequence).itemsSets != null))
				{
					numberOfMeshes += Mathf.Max((segment as SegmentSequence).itemsSets.Length, 1);
				}
			}
			else
			{
				numberOfMeshes++;
			}
		}

		// With no variants at all, the loaded probabilities are left unchanged.
		if (numberOfMeshes > 0)
		{
			// Adjust probabilities
			foreach (Segment segment in segments)
			{
				if (segment is SegmentSequence)
				{
					if (((segment as SegmentSequence).itemsSets != null))
					{
						// One plain segment plus a sequence with 3 items sets gives 4 variants, so
						// their probabilities become 0.25 and 0.75.
						segment.probability = (float)Mathf.Max((segment as SegmentSequence).itemsSets.Length, 1) / (float)numberOfMeshes;
					}
					else
					{
						segment.probability = 0;
					}
				}
				else 
				{
					segment.probability = ((float)1) / (float)numberOfMeshes;
				}
			}
		}
		return segments;
	}

	public Segment[] GetAssetsByFlavor(FlavorType flavor)
	{
		switch (flavor)
		{
			case FlavorType.Cliff:
				if (!cliffInit)
				{
					cliff = InitFlavor("Cliff");
					cliffInit = true;
				}
				return cliff;
			case FlavorType.Flat:
				if (!flatInit)
				{
					flat = InitFlavor("Flat");
					flatInit = true;
				}
				return flat;
			case FlavorType.Cave:
				if (!caveInit)
				{
					cave = InitFlavor("Cave");
					caveInit = true;
				}
				return cave;
		}
		return null;
	}
	public Segment GetAssetByFlavor(FlavorType flavor, RandomGenerator randomGenerator)
	{
		Segment[] segments = GetAssetsByFlavor(flavor);
		if (segments == null || segments.Length == 0)
		{
			Debug.LogWarning("Requested asset of flavor " + flavor + " but no asset was found");
			return null;
		}
		// Subtracts each probability from a random value until the value drops to zero or below,
		// and the last segment takes any remainder. A value of 0.6 with 0.25 and 0.75 gives 0.35,
		// then -0.4, so the second segment is picked.
		float probability = randomGenerator.value;
		for (int i = 0; i < segments.Length; i++)
		{
			probability -= segments[i].probability;
			if (probability <= 0 || i == segments.Length-1)
			{
				return segments[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Only flavors already loaded contribute; a flavor never loaded is null and skipped.
	/// </summary>
	public void AddAvailableSegmentsStats(SegmentsStats stats)
	{
		AddStats(cliff, stats);
		AddStats(flat, stats);
		AddStats(cave, stats);
	}

	private void AddStats(Segment[] segments, SegmentsStats stats)
	{
		if(segments == null)
		{
			return;
		}
		for (int i = 0; i < segments.Length; i++)
		{
			stats.UpdateStats(segments[i]);
		}
	}
}
