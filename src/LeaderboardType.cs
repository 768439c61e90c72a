/*
 * Holds one leaderboard type's settings, filled from a five-element string array.
 */
using UnityEngine;

public class LeaderboardType 
{
    public string   id;
    public string   name;
    public bool     lowToHigh;
    public float    minScore;
    public float    maxScore;
    /// <summary>
    /// scorePrefix and scoreSufix are not set by this constructor.
    /// </summary>
    public string   scorePrefix;
    public string   scoreSufix;

    public LeaderboardType(string[] args)
    {
        // Any other length logs an error and leaves every field at its default: null strings,
        // false and 0.
        if (args.Length == 5)
        {
            id          = args[0]                           ;
            name        = args[1]                           ;
            // Only the exact text "true" sets the flag, so "True" gives false.
            lowToHigh   = (args[2] == "true")? true : false ;
            // float.Parse uses the current culture's number format.
            minScore    = float.Parse(args[3])              ;
            maxScore    = float.Parse(args[4])              ;
        }
        else
        {
            Debug.LogError(string.Format("Wrong number of args in LeaderboardType. args: {0}", string.Join(", ", args)));
        }
    }
}
