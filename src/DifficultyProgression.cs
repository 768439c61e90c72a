/*
 * Ordered stretches laid end to end by length. Both lookups walk them, subtracting each length
 * until the remaining distance falls inside one, and any distance past the end maps to the last
 * stretch.
 */
using System;
using UnityEngine;

[Serializable]
public class DifficultyProgression
{
	public DifficultyByDistance[] difficultyByDistance;

	/// <summary>
	/// With lengths 100, 200 and 300 and a distance of 250: 250 ≥ 100 leaves 150, and 150 &lt; 200,
	/// so the result is index 1. It returns -1 only for an empty array.
	/// </summary>
	public int GetDifficultyIndexByDistance(int distance)
	{
		for (int i = 0 ; i < difficultyByDistance.Length ; i++)
		{
			if (distance < difficultyByDistance[i].length || i == difficultyByDistance.Length-1)
			{
				return i;
			}
			distance -= difficultyByDistance[i].length;
		}
		return -1;
	}

	public DifficultyByDistance GetDifficultyByDistance(int distance)
	{
		for (int i = 0 ; i < difficultyByDistance.Length ; i++)
		{
			if (distance < difficultyByDistance[i].length || i == difficultyByDistance.Length-1)
			{
				return difficultyByDistance[i];
			}
			distance -= difficultyByDistance[i].length;
		}
		return null;
	}

	public void Validate()
	{
		for (int i = 0 ; i < difficultyByDistance.Length ; i++)
		{
			difficultyByDistance[i].Validate(i);
		}
	}
}
