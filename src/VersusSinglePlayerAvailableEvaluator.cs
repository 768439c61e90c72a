/*
 * Gives the incentive its priority only after at least one play, and only when the next versus
 * single-player stage exists and differs from lastStageAvailableShown. The stage must also pass
 * the requirement, availability and not-played checks. In every other case it returns -1.
 */
using UnityEngine;

public class VersusSinglePlayerAvailableEvaluator : PriorityEvaluator
{
    /// <summary>
    /// Static and starts at -1; this class only reads it, to skip a stage whose number it holds.
    /// </summary>
    public static int lastStageAvailableShown = -1;
    public override int Evaluate(Incentive incentive)
    {
        if (ConfigParams.Instance.PlaysCount > 0)
        {
            VersusSinglePlayerData versusSinglePlayerData = VersusSinglePlayerGUI.NextVersusSinglePlayer();
            if (versusSinglePlayerData != null && versusSinglePlayerData.stageNumber != lastStageAvailableShown)
            {
                // All three checks must pass; any failure falls through to -1.
                if (versusSinglePlayerData.ValidateRequirements() && versusSinglePlayerData.ValidateStageAvailable() && versusSinglePlayerData.ValidateStageNotPlayed())
                {
                    return incentive.Priority;
                }
            }
        }
        return -1;
    }
        
}
