/// <summary>
/// Owns one SegmentAssetGroup per difficulty, each named by a group id, and loads assets for the
/// current game mode. In Normal and Mob modes Init loads all five groups for the location along
/// with the portal generator's assets. The versus modes load only the versus generator's assets.
/// The tutorial generator's assets are added whenever the tutorial flag is set, and garbage
/// collection runs last. A lookup maps a difficulty to its group, and the stats method gathers
/// segments from each group with a positive weight in a given stretch.
/// </summary>
public class SegmentAssetGroups
{
	private SegmentAssetGroup assetsEasy = new SegmentAssetGroup("1-Easy");
	private SegmentAssetGroup assetsNormal = new SegmentAssetGroup("2-Normal");
	private SegmentAssetGroup assetsHard = new SegmentAssetGroup("3-Hard");
	private SegmentAssetGroup assetsNightmare = new SegmentAssetGroup("4-Nightmare");
	private SegmentAssetGroup assetsRest = new SegmentAssetGroup("90-Rest");

	public void Init(LocationConfiguration locationConfiguration)
	{
		// Any other game mode loads no groups here, though the tutorial check and the garbage
		// collection still run.
		switch(GameModeManager.GetMode())
		{
		case GameMode.Normal:
		case GameMode.Mob:
			InitGroup(assetsEasy, locationConfiguration);
			InitGroup(assetsNormal, locationConfiguration);
			InitGroup(assetsHard, locationConfiguration);
			InitGroup(assetsNightmare, locationConfiguration);
			InitGroup(assetsRest, locationConfiguration);
			PortalTrackGenerator.Instance.InitAssets();
			break;
		case GameMode.VersusSinglePlayer:
		case GameMode.VersusMultiplayerSendMatch:
		case GameMode.VersusMultiplayerReplyMatch:
			VersusTrackGenerator.Instance.InitAssets();
			break;
		}

		if(LevelStartPreferences.StartTutorial)
		{
			TutorialTrackGenerator.Instance.InitAssets();
		}

		MemoryUtils.DoGC();
	}

	private void InitGroup(SegmentAssetGroup assetGroup, LocationConfiguration locationConfiguration)
	{
		if (assetGroup != null)
		{
			assetGroup.Init(locationConfiguration);
		}
	}

	public SegmentAssetGroup GetAssetGroupByDificulty(DifficultyType difficulty)
	{
		switch(difficulty)
		{
			case DifficultyType.Easy:
				return assetsEasy;
			case DifficultyType.Normal:
				return assetsNormal;
			case DifficultyType.Hard:
				return assetsHard;
			case DifficultyType.Nightmare:
				return assetsNightmare;
			case DifficultyType.Rest:
				return assetsRest;
		}
		return null;
	}

	/// <summary>
	/// A group with zero weight is left out even if loaded; a group never loaded adds nothing
	/// because its arrays are null.
	/// </summary>
	public SegmentsStats GetAvailableSegmentsStats(DifficultyByDistance difficultyByDistance)
	{
		SegmentsStats stats = new SegmentsStats();
		if (difficultyByDistance.probabilityEasy > 0)
		{
			AddStats(assetsEasy, stats);
		}
		if (difficultyByDistance.probabilityNormal > 0)
		{
			AddStats(assetsNormal, stats);
		}
		if (difficultyByDistance.probabilityHard > 0)
		{
			AddStats(assetsHard, stats);
		}
		if (difficultyByDistance.probabilityNightmare > 0)
		{
			AddStats(assetsNightmare, stats);
		}
		if (difficultyByDistance.probabilityRest > 0)
		{
			AddStats(assetsRest, stats);
		}
		return stats;
	}

	private void AddStats(SegmentAssetGroup assetGroup, SegmentsStats stats)
	{
		if (assetGroup != null)
		{
			assetGroup.AddAvailableSegmentsStats(stats);
		}
	}
}
