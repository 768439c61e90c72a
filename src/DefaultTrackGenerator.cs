using UnityEngine;

/// <summary>
/// The run's track: segments of the location chosen for the run, each of a difficulty tier rolled
/// from the stage the distance so far has reached (DifficultyParameters) and of a flavour rolled
/// from the location's weights. On each chunk it places the random items (ItemPlacerManager) and
/// the decorations (DecorationManager), through the path's item queue.
/// </summary>
public class DefaultTrackGenerator : TrackGenerator
{
	private static DefaultTrackGenerator instance;

	public LocationsConfiguration locationsConfiguration;

	private SegmentAssetGroups assetGroups = new SegmentAssetGroups();
	private LocationType activeLocation = LocationType.FrozenLane;
	private LocationConfiguration locationConfiguration;
	private int distanceCounter;
	private bool itemsPreInstantiated;

	public static DefaultTrackGenerator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (DefaultTrackGenerator)FindObjectOfType(typeof(DefaultTrackGenerator));
			}
			return instance;
		}
	}

	public LocationType ActiveLocation
	{
		get { return activeLocation; }
	}

	/// <summary>
	/// Metres of track laid so far this run.
	/// </summary>
	public int DistanceCounter
	{
		get { return distanceCounter; }
	}

	public override void InitAssets()
	{
		assetGroups.Init(locationConfiguration);
	}

	public override void Reset(int nextId)
	{
		base.Reset(nextId);
		distanceCounter = 0;
	}

	public override void Init()
	{
		base.Init();
		activeLocation = LevelStartPreferences.Location;
		locationConfiguration = locationsConfiguration.GetConfiguration(activeLocation);
		InitAssets();
		if (!itemsPreInstantiated)
		{
			itemsPreInstantiated = true;
			ItemPlacer[] placers = MonoBehaviorSingleton<ItemPlacerManager>.Instance.itemPlacers;
			for (int i = 0; i < placers.Length; i++)
			{
				placers[i].PreInstantiateItems();
			}
		}
		distanceCounter = 0;
	}

	protected override Segment GetNextSegment()
	{
		DifficultyType difficulty = MonoBehaviorSingleton<DifficultyParameters>.Instance.GetDifficultyByDistance().GetDifficulty(rnd);
		return assetGroups.GetAssetGroupByDificulty(difficulty).GetAssetByFlavor(locationConfiguration.GetFlavor(rnd), rnd);
	}

	public override void OnChunkAdded(TrackPath path, TrackChunkBehavior chunkBehavior)
	{
		TrackChunk chunk = chunkBehavior.chunk;
		distanceCounter = (int)(chunk.absoluteDistance + chunk.Length());

		ItemPlacerQueue items = MonoBehaviorSingleton<ItemPlacerManager>.Instance.GetAmountItemsToCreate(rnd, chunkBehavior);
		if (!items.IsEmpty())
		{
			path.QueueItems(chunkBehavior, () => MonoBehaviorSingleton<ItemPlacerManager>.Instance.AddItem(chunkBehavior, rnd, items), () => !items.IsEmpty());
		}

		int decorations = MonoBehaviorSingleton<DecorationManager>.Instance.GetAmountDecorationsToCreate(rnd, chunkBehavior);
		if (decorations > 0)
		{
			path.QueueItems(chunkBehavior, () => MonoBehaviorSingleton<DecorationManager>.Instance.AddDecoration(chunkBehavior, rnd), () => --decorations > 0);
		}
	}

	public override void OnChunkRemoved(TrackChunkBehavior chunkBehavior)
	{
		MonoBehaviorSingleton<DecorationManager>.Instance.ReturnDecorations(chunkBehavior.decorations);
	}
}
