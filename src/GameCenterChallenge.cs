/*
 * Groups a challenge's players, state, dates, message and its score or achievement; the Hashtable
 * constructor returns without setting them, and ToString returns null.
 */
using UnityEngine;
using System.Collections;


public class GameCenterChallenge
{
	public string issuingPlayerID;
	public string receivingPlayerID;
	public GameCenterChallengeState state;
	public System.DateTime issueDate;
	public System.DateTime completionDate;
	public string message;
	
	public GameCenterScore score;
	public GameCenterAchievement achievement;
	
	
	public GameCenterChallenge( Hashtable ht )
	{
        return;
	}
	
	public override string ToString()
	{
		return null;
	}
}
