/*
 * Evaluate returns -1 for every incentive and never its priority.
 */
using UnityEngine;

public class FacebookLoginEvaluator : PriorityEvaluator
{
	public override int Evaluate(Incentive incentive)
	{
		return -1;
	}
}
