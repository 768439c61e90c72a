/*
 * Sends a player's update for a challenge to the server and forwards the reply to a callback.
 * UpdateChallenge signs "token.challengeId.playerId", starts the POST and sets the static waiting
 * state. Update must then be called repeatedly; each call delivers the result, checks the timeout,
 * or does nothing if no request is pending. The request fields and their order match
 * CmdBeldeToClaimPrize, and only the op value differs. Log lines from Update use the
 * CmdBeldeToUpdateChallenge prefix.
 */
using System;
using UnityEngine;

/// <summary>
/// A class used to update a player's progress in a challenge
/// </summary>
public class CmdBeldeToPlayerUpdate {
	const string RES_BEGIN = "[res]";
	const string RES_END = "[/res]";	
	
	private static WWW www;	
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	/// <summary>
	/// Real time at the previous Update, or at UpdateChallenge, used to measure each step of the
	/// wait.
	/// </summary>
	private static float lastTime;
	
	public static void UpdateChallenge(int challengeId, string playerId, string token, BlackLordRes cbfn) 
	{
		Debug.Log("CmdBeldeToPlayerUpdate.UpdateChallenge");
		
		beRes = cbfn;

		// For example, token "t", challengeId 3 and playerId "p" hash "t.3.p"; the request then
		// posts "t.3.p.S" in the dt field, with "fmpu" in op.
		string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(String.Format("{0}.{1}.{2}", token, challengeId, playerId)));
		string data = string.Format("{0}.{1}.{2}.{3}", token, challengeId, playerId, hashedToken);

		WWWForm form = new WWWForm();
		form.AddField( "op", "fmpu" );
		form.AddField( "dt", data );
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		
		waiting = true;
		accumTime = 0;
		// All three fields are reset together, so a new request starts its timeout from zero even
		// if an earlier one timed out.
		lastTime = Time.realtimeSinceStartup;
	}
	
	public static void Update() 
	{
		if (waiting) 
		{
			float timePassedInSeconds = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			if (www.isDone) 
			{
				waiting = false;
				
				if (www.error == null) 
				{
					string resultString = StringUtil.ASCIIGetString(www.bytes);

					if (resultString != null) 
					{
						int index = resultString.IndexOf(RES_BEGIN);
						
						if (index != -1) 
						{
							// Example: the body "x[res]done[/res]" gives index 1 and the closing
							// tag at 10, so the length is 10 - 1 - 6 + 1 = 4, yielding "done".
							string response = resultString.Substring(index + RES_BEGIN.Length, resultString.IndexOf(RES_END) - index - RES_END.Length + 1);
							
							beRes(true, response);
						} 
						else 
						{
							index = resultString.IndexOf("[err]");

							if (index != -1) 
							{							
								string error = resultString.Substring(index + "[err]".Length, resultString.IndexOf("[/err]") - index - "[/err]".Length + 1);
								
								if (BlackLordInfo.Instance.showDebugMessages) 
								{
									Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Response: {0}", error));
								}
								
								beRes(false, error);
							} 
							else 
							{								
								if (BlackLordInfo.Instance.showDebugMessages) 
								{
									Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Error parsing the response from server. Response: {0}", resultString));
								}
								
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, www.error));
							}
						}
					} 
					else 
					{						
						if (BlackLordInfo.Instance.showDebugMessages) 
						{
							Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				} 
				else 
				{					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Error parsing the response from server. Error: {0}", www.error));
					}
					
					beRes(false, www.error);
				}
			} 
			else 
			{
				accumTime += timePassedInSeconds;
				
				// Checked only while the request is unfinished, so a request that completes within
				// the same Update is reported as a result, not a timeout.
				if (accumTime > BlackLordInfo.Instance.timeout) 
				{					
					if (BlackLordInfo.Instance.showDebugMessages) 
					{
						Debug.Log("CmdBeldeToUpdateChallenge. Command timeout");
					}
					
					waiting = false;
					
					beRes(false, www.error);
				}
			}
		}
	}
	
}
