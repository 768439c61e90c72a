/*
 * Offers the incentive as soon as any uncompleted shop mission reports a tag; an empty list or no
 * tagged mission gives -1.
 */
using UnityEngine;
using System.Collections.Generic;

public class TagMissionEvaluator : PriorityEvaluator
{
	public TagMissionEvaluator() {
	}

	public override int Evaluate(Incentive incentive)
	{
		List<Mission> missions = MonoBehaviorSingleton<MissionsManager>.Instance.GetActiveMissions();

		foreach( Mission m in missions)
		{
			if(!m.completed && m is MissionShop && ((MissionShop)m).HasTag())
			{
				return incentive.Priority;
			}
		}
		
		return -1;
	}
}
