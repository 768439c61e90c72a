/*
 * Describes one stretch of the track's difficulty progression: how many distance units it covers,
 * trap and weather limits, and percent weights for picking a segment difficulty. GetDifficulty
 * turns a random roll into a difficulty by walking the weights cumulatively. SelectMaxValues folds
 * another stretch into this one field by field. Validate reports configuration errors to the Unity
 * log without stopping anything.
 */
using System;
using UnityEngine;

[Serializable]
public class DifficultyByDistance
{
	/// <summary>
	/// Number of distance units this stretch covers; DifficultyProgression subtracts it while
	/// walking the stretches to find the one that holds a given distance.
	/// </summary>
	public int length;
	public int maxDistanceWithTraps = 200;
	public int maxDistanceWithoutTraps = 400;
	public int trapShootPrecision = 100;
	public float trapShootReloadTime = 3f;
	/// <summary>
	/// Percent weights: Validate expects the five from Easy to Rest to sum to 100, and
	/// probabilityTraps is not part of that sum.
	/// </summary>
	public int probabilityEasy;
	public int probabilityNormal;
	public int probabilityHard;
	public int probabilityNightmare;
	public int probabilityRest;
	public int probabilityTraps;
	public int minWeatherLevel ;
	public int maxWeatherLevel = 4;
	public float maxReaperDistanceMultiplier = 1f;

	/// <summary>
	/// Raises each field to the larger of its own and the other stretch's value, so repeated calls
	/// give a per-field maximum. length is not merged. Starting from a new instance, the non-zero
	/// initial values (200, 400, 100, 3, 4 and 1) act as lower bounds.
	/// </summary>
	public void SelectMaxValues (DifficultyByDistance difficultyByDistance)
	{
		this.probabilityEasy = Mathf.Max (this.probabilityEasy, difficultyByDistance.probabilityEasy);
		this.probabilityNormal = Mathf.Max (this.probabilityNormal, difficultyByDistance.probabilityNormal);
		this.probabilityHard = Mathf.Max (this.probabilityHard, difficultyByDistance.probabilityHard);
		this.probabilityNightmare = Mathf.Max (this.probabilityNightmare, difficultyByDistance.probabilityNightmare);
		this.probabilityRest = Mathf.Max (this.probabilityRest, difficultyByDistance.probabilityRest);
		this.probabilityTraps = Mathf.Max (this.probabilityTraps, difficultyByDistance.probabilityTraps);
		this.maxDistanceWithTraps = Mathf.Max (this.maxDistanceWithTraps, difficultyByDistance.maxDistanceWithTraps);
		this.maxDistanceWithoutTraps = Mathf.Max (this.maxDistanceWithoutTraps, difficultyByDistance.maxDistanceWithoutTraps);
		this.trapShootPrecision = Mathf.Max (this.trapShootPrecision, difficultyByDistance.trapShootPrecision);
		this.trapShootReloadTime = Mathf.Max (this.trapShootReloadTime, difficultyByDistance.trapShootReloadTime);
		this.minWeatherLevel = Mathf.Max (this.minWeatherLevel, difficultyByDistance.minWeatherLevel);
		this.maxWeatherLevel = Mathf.Max (this.maxWeatherLevel, difficultyByDistance.maxWeatherLevel);
		this.maxReaperDistanceMultiplier = Mathf.Max (this.maxReaperDistanceMultiplier, difficultyByDistance.maxReaperDistanceMultiplier);
	}

	public DifficultyType GetDifficulty(RandomGenerator randomGenerator)
	{
		// The roll is tested against each weight in turn and reduced by that weight after each
		// miss. With Easy 20 and Normal 50, a roll of 45 misses Easy (45 ≥ 20), becomes 25, and is
		// below 50, so the result is Normal.
		int rv = randomGenerator.Range(0, 100);
		if (rv < probabilityEasy && probabilityEasy > 0)
		{
			return DifficultyType.Easy;
		}
		rv -= probabilityEasy;
		if(rv < probabilityNormal && probabilityNormal > 0)
		{
			return DifficultyType.Normal;
		}
		rv -= probabilityNormal;
		if(rv < probabilityHard && probabilityHard > 0)
		{
			return DifficultyType.Hard;
		}
		rv -= probabilityHard;
		if (rv < probabilityNightmare && probabilityNightmare > 0)
		{
			return DifficultyType.Nightmare;
		}
		rv -= probabilityNightmare;
		if (rv < probabilityRest && probabilityRest > 0)
		{
			return DifficultyType.Rest;
		}
		// A roll not taken by any of the five weights falls through to Easy.
		rv -= probabilityRest;
		// Impossible case for testing
		return DifficultyType.Easy;
	}

	/// <summary>
	/// Only logs the broken rules: a weather level outside 0..4, or Easy-to-Rest weights not
	/// summing to 100. index only labels the message.
	/// </summary>
	public void Validate(int index)
	{
		if(minWeatherLevel < 0 || minWeatherLevel > 4)
		{
			Debug.LogError(string.Format("Difficulty Progression Index {0}: Invalid minWeatherLevel", index));
		}
		if(maxWeatherLevel < 0 || maxWeatherLevel > 4)
		{
			Debug.LogError(string.Format("Difficulty Progression Index {0}: Invalid maxWeatherLevel", index));
		}
		if ( probabilityEasy + probabilityNormal + probabilityHard + probabilityNightmare + probabilityRest != 100 )
		{
			Debug.LogError(string.Format("Difficulty Progression Index {0}: (Easy + Normal + Hard + Nightmare + Rest) <> 100", index));
		}
	}
}
