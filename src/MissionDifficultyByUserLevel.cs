using System;
using UnityEngine;

/// <summary>
/// Class designed to handle random amounts based on a user level.
/// It should stored 4 amounts (Easy, Normal, Hard, Nightmare).
/// Based on the amount of each, a user should obtain a percentage that defines the probability
/// of that difficulty to come from the amounts.
/// </summary>
[System.Serializable]
public class MissionDifficultyByUserLevel
{
    /// <summary>
    /// Relative weights, not percentages; they need not add up to 100.
    /// </summary>
    public int amountEasy;
    public int amountNormal;
    public int amountHard;
    public int amountNightmare;

    /// <summary>
    /// Calculates and gets the difficulty of this mission, depending on the user level and randomly.
    /// </summary>
    public int GetDifficulty()
    {
        //sum amounts in all catogires
        int sumAmounts = amountEasy + amountNormal + amountHard + amountNightmare;

        //only if there is some value
        if (sumAmounts > 0)
        {
            //get each percentage
            int percentageEasy = (amountEasy * 100) / sumAmounts;
            // Integer division rounds each share down, e.g. weights 1,1,1 give 33 each, 99 in
            // total.
            int percentageNormal = (amountNormal * 100) / sumAmounts;
            int percentageHard = (amountHard * 100) / sumAmounts;
            int percentageNightmare = (amountNightmare * 100) / sumAmounts;

            // Draws from 0 to 99; UnityEngine.Random.Range excludes the upper bound for ints.
            int randomValue = UnityEngine.Random.Range(0, 100);

            // The "> 0" checks skip a difficulty whose share rounds down to zero.
            if (randomValue < percentageEasy && percentageEasy > 0)
            {
                return 0;
            }
            else
            {
                // Subtracting each share walks the cumulative ranges: with 50/30/20, 0-49 is Easy,
                // 50-79 Normal and 80-99 Hard.
                randomValue -= percentageEasy;
                if (randomValue < percentageNormal && percentageNormal > 0)
                {
                    return 1;
                }
                else
                {
                    randomValue -= percentageNormal;
                    if (randomValue < percentageHard && percentageHard > 0)
                    {
                        return 2;
                    }
                    else
                    {
                        randomValue -= percentageHard;
                        // If rounding leaves the shares short of 100, a draw past their sum falls
                        // through to Easy, e.g. a draw of 99 with 33/33/33.
                        if (randomValue < percentageNightmare && percentageNightmare > 0)
                        {
                            return 3;
                        }
                    }
                }
            }
        }

        //return the default value
        return 0;
    }
}
