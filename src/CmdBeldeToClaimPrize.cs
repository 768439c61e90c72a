/*
 * Asks the server to award the prize of a challenge to a player and delivers the server's answer
 * to a callback. ClaimPrize signs "token.challengeId.playerId", starts the POST and arms the
 * static polling state. Update, called repeatedly afterwards, checks the request and ends the wait
 * on completion or when accumulated real time passes BlackLordInfo.Instance.timeout. A "[res]"
 * block yields success with its text; an "[err]" block or any other outcome yields failure. Log
 * lines written here carry the CmdBeldeToUpdateChallenge prefix.
 */
using System;
using UnityEngine;

/// <summary>
/// A class used to claim the prize of a challenge
/// </summary>
public class CmdBeldeToClaimPrize {
	const string RES_BEGIN = "[res]";
	const string RES_END = "[/res]";	
	
	static WWW www;	
	static bool waiting;
	static float accumTime;
	/// <summary>
	/// Callback for the current request. It is replaced on every ClaimPrize call, so only the
	/// latest caller hears back.
	/// </summary>
	static BlackLordRes beRes;
	static float lastTime;
	
	public static void ClaimPrize(int challengeId, string playerId, string token, BlackLordRes cbfn) 
	{	
		beRes = cbfn;
		
		// The signature input uses the same three fields, in the same order, as the data string on
		// the next line. For example, token "t", challenge 12 and player "p" hash "t.12.p" and
		// send "t.12.p.S", where S is the encoded hash.
		string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(String.Format("{0}.{1}.{2}", token, challengeId, playerId)));
		string data = string.Format("{0}.{1}.{2}.{3}", token, challengeId, playerId, hashedToken);
		
		WWWForm form = new WWWForm();
		form.AddField( "op", "fmcp" );
		form.AddField( "dt", data );
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		
		waiting = true;
		accumTime = 0;
		lastTime = Time.realtimeSinceStartup;
	}

	public static void Update() {
		
		if (waiting) {
			float timePassedInSeconds = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			if (www.isDone) {
				
				waiting = false;
				
				// A null error means the transfer finished without a transport or HTTP error; the
				// body may still hold a server-side [err] block.
				if (www.error == null) {
				
					string resultString = StringUtil.ASCIIGetString(www.bytes);

					if (resultString != null) {
						int index = resultString.IndexOf(RES_BEGIN);
						if (index != -1) {
							string response = resultString.Substring(index + RES_BEGIN.Length, resultString.IndexOf(RES_END) - index - RES_END.Length + 1);
							
							beRes(true, response);
					
						} else {
							index = resultString.IndexOf("[err]");
							if (index != -1) {
								// Same tag arithmetic as the [res] branch: "[err]" is 5 characters
								// and "[/err]" is 6, so the length covers just the text between
								// them.
								string error = resultString.Substring(index + "[err]".Length, resultString.IndexOf("[/err]") - index - "[/err]".Length + 1);
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Response: {0}", error));
								}
								
								beRes(false, error);
							} else {
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Error parsing the response from server. Response: {0}", resultString));
								}
								
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, www.error));
							}
						}
					} else {
						
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				} else {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdBeldeToUpdateChallenge. Error parsing the response from server. Error: {0}", www.error));
					}
					
					beRes(false, www.error);
				}
				
			} else {

				accumTime += timePassedInSeconds;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdBeldeToUpdateChallenge. Command timeout");
					}
					waiting = false;
					
					beRes(false, www.error);
				}
			}
		}
	}
}
