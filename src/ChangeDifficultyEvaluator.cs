/*
 * Offers the incentive when difficulty is at least Normal and each of the last three death scores
 * is under 5000; every other case returns -1.
 */
using System.Collections.Generic;

public class ChangeDifficultyEvaluator : PriorityEvaluator
{
	const int MIN_SCORE = 5000;
	const int PLAYS = 3;
	const DifficultyType MIN_DIFFICULTY = DifficultyType.Normal;
	public override int Evaluate(Incentive incentive)
	{
		List<int> scores = MonoBehaviorSingleton<GameLogic>.Instance.GetDeathScores();
		
		if(MonoBehaviorSingleton<DifficultyParameters>.Instance.CurrentDifficulty >= MIN_DIFFICULTY && scores.Count >= PLAYS)
		{
			int count=0;
			// For scores [7000, 4000, 3000, 1200] the loop reads 1200, 3000 and 4000, so count
			// reaches 3 and the check passes.
			for(int i=0; i<PLAYS; i++)
			{
				if(scores[scores.Count-1-i] < MIN_SCORE)
				{
					count++;
				}
			}
			if(count==PLAYS)
				return incentive.Priority;
		}
		
		return -1;
	}
}
