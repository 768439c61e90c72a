// Stand-in for the Tapjoy SDK's Unity plug-in (TapjoyPlugin: connect, virtual-currency balance and spend, full-screen
// ads, pay-per-action completions), the calls SolnoLioTapJoy makes. There is no Tapjoy server here: connecting
// succeeds locally, no offer is ever completed so the balance stays 0, there is never an ad to show, and completed
// actions are only recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;

	private static int tapPoints;

	/// <summary>Stand-in only: the action ids reported through ActionComplete, in order.</summary>
	public static List<string> completedActions = new List<string>();

	public static void RequestTapjoyConnect(string appID, string secretKey)
	{
		Debug.Log("TapjoyPlugin. connected (local) app " + appID);
		if (connectCallSucceeded != null) connectCallSucceeded();
	}

	public static void GetTapPoints()
	{
		if (getTapPointsSucceeded != null) getTapPointsSucceeded(tapPoints);
	}

	/// <summary>Spends from the balance; answers the balance left, or fails when the balance is short.</summary>
	public static void SpendTapPoints(int points)
	{
		if (points < 0 || points > tapPoints)
		{
			if (spendTapPointsFailed != null) spendTapPointsFailed();
			return;
		}
		tapPoints -= points;
		if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(tapPoints);
	}

	public static void GetFullScreenAd()
	{
		if (getFullScreenAdFailed != null) getFullScreenAdFailed();
	}

	public static void ActionComplete(string actionID)
	{
		completedActions.Add(actionID);
		Debug.Log("TapjoyPlugin. action complete " + actionID);
	}
}
