/*
 * Unity singleton that holds the difficulty progression and the per-starting-difficulty
 * parameters, and answers which stretch of the progression applies at a distance. Reset picks the
 * current difficulty, from the mob's track level in Mob mode and from LevelStartPreferences
 * otherwise, then stores that difficulty's startingDistance. Every distance lookup adds that
 * offset to the track generator's distance counter or to a chunk's absolute distance, so a harder
 * start begins further along the progression. Initialize calls Reset, which gives the offset its
 * value.
 */
using UnityEngine;


public class DifficultyParameters : MonoBehaviorSingleton<DifficultyParameters>
{
	public DifficultyProgression difficultyProgression;
	public ParametersByStartingDifficulty parametersByDifficulty;

	private DifficultyType currentDifficulty;
	/// <summary>
	/// In Mob mode Reset leaves this unchanged, so it only tracks changes between non-Mob resets.
	/// </summary>
	private DifficultyType previousDifficulty;

	private int startingDistance;

	public DifficultyType PreviousDifficulty
	{
		get
		{
			return previousDifficulty;
		}
	}

	public DifficultyType CurrentDifficulty
	{
		get
		{
			return currentDifficulty;
		}
	}

	protected override void Initialize()
	{
		Reset();
	}

	public void Reset()
	{
		if (GameModeManager.GetMode() == GameMode.Mob)
		{
			// Maps the mob's required track level to a difficulty; any level value not listed
			// falls to Nightmare.
			switch(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.TrackLevel)
			{
			case BeldeToTrackLevel.EASY:
				currentDifficulty = DifficultyType.Easy;
				break;
			case BeldeToTrackLevel.NORMAL:
				currentDifficulty = DifficultyType.Normal;
				break;
			case BeldeToTrackLevel.HARD:
				currentDifficulty = DifficultyType.Hard;
				break;
			case BeldeToTrackLevel.NIGHTMARE:
				currentDifficulty = DifficultyType.Nightmare;
				break;
			default:
				currentDifficulty = DifficultyType.Nightmare;
				break;
			}
		}
		else
		{
			// Reset the new current difficulty from the Preferences
			previousDifficulty = currentDifficulty;
			currentDifficulty = LevelStartPreferences.Difficulty;
		}
		// Read after currentDifficulty is set, so the offset always matches the difficulty just
		// chosen.
		startingDistance = GetParametersByDifficulty().startingDistance;
	}

	public ParametersByDifficulty GetParametersByDifficulty()
	{
		return parametersByDifficulty.GetParameters(currentDifficulty);
	}

	public int GetDifficultyByDistanceIndex()
	{
		return difficultyProgression.GetDifficultyIndexByDistance(DefaultTrackGenerator.Instance.DistanceCounter + startingDistance);
	}

	public DifficultyByDistance GetDifficultyByDistance()
	{
		return difficultyProgression.GetDifficultyByDistance(DefaultTrackGenerator.Instance.DistanceCounter + startingDistance);
	}

	public DifficultyByDistance GetChunkDifficultyByDistance(TrackChunk chunk)
	{
		return difficultyProgression.GetDifficultyByDistance((int)chunk.absoluteDistance + startingDistance);
	}

	/// <summary>
	/// Merges every stretch from the one holding the current difficulty's starting distance through
	/// the last stretch. With five stretches and a start in index 2, it merges indices 2, 3 and 4.
	/// The merge starts from a new instance, so that instance's initial values act as lower bounds.
	/// </summary>
	public DifficultyByDistance GetChunkDifficultyByDistanceMaxValuesForCurrentDifficulty()
	{
		int index = difficultyProgression.GetDifficultyIndexByDistance( parametersByDifficulty.GetParameters(currentDifficulty).startingDistance);
		DifficultyByDistance difficultyByDistance = new DifficultyByDistance();
		for (int i = index ; i < difficultyProgression.difficultyByDistance.Length; i++)
		{
			difficultyByDistance.SelectMaxValues( difficultyProgression.difficultyByDistance[i] );
		}
		return difficultyByDistance;
	}
}
