/*
 * Holds the parameter set for each of the four starting difficulties and returns the matching one.
 * Any other value, such as Rest, gets the easy set.
 */
using System;

[Serializable]
public class ParametersByStartingDifficulty
{
	public ParametersByDifficulty easyParameters;
	public ParametersByDifficulty normalParameters;
	public ParametersByDifficulty hardParameters;
	public ParametersByDifficulty nightmareParameters;

	public ParametersByDifficulty GetParameters(DifficultyType difficulty)
	{
		switch(difficulty)
		{
		case DifficultyType.Easy:
			return easyParameters;
		case DifficultyType.Normal:
			return normalParameters;
		case DifficultyType.Hard:
			return hardParameters;
		case DifficultyType.Nightmare:
			return nightmareParameters;
		}
		return easyParameters;
	}
}
