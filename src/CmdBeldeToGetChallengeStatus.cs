/*
 * Queries the server for a challenge's status by id and reports the reply through a callback.
 * GetChallengeStatus signs "token.challengeId", posts it and sets the static polling fields.
 * Update must then be called repeatedly; it ends the wait when the request is done or the
 * accumulated real time exceeds the configured timeout. It calls the callback once, with success
 * and the [res] text, or with failure and an error text.
 */
using System;
using UnityEngine;

/// <summary>
/// A class used to query the status of a challenge
/// </summary>
public class CmdBeldeToGetChallengeStatus {
	const string RES_BEGIN = "[res]";
	const string RES_END = "[/res]";	
	
	static WWW www;	
	static bool waiting;
	static float accumTime;
	/// <summary>
	/// Delegate stored by GetChallengeStatus and invoked from Update with a success flag and a
	/// text.
	/// </summary>
	static BlackLordRes beRes;
	static float lastTime;
	
	public static void GetChallengeStatus(int challengeId, string token, BlackLordRes cbfn) {
		
		beRes = cbfn;
		
		// For example, token "t" and challengeId 42 hash "t.42", and the data then reads "t.42.S",
		// with S the encoded hash.
		string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(String.Format("{0}.{1}", token, challengeId)));
		string data = string.Format("{0}.{1}.{2}", token, challengeId, hashedToken);

		WWWForm form = new WWWForm();
		form.AddField( "op", "fmgs" );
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
				// Set to false before any callback, so a status check started from within the
				// callback is not cancelled by this Update.
				waiting = false;				
				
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
								
								// The error text is cut out with the same arithmetic as the [res]
								// branch, since "[err]" and "[/err]" have the same lengths as
								// "[res]" and "[/res]".
								string error = resultString.Substring(index + "[err]".Length, resultString.IndexOf("[/err]") - index - "[/err]".Length + 1);
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToGetChallengeStatus. Response: {0}", error));
								}
								
								beRes(false, error);
							} else {
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToGetChallengeStatus. Error parsing the response from server. Response: {0}", resultString));
								}
								
								// Reached when the body has neither tag; the whole body is
								// included in the message so the caller can inspect it.
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, www.error));
							}
						}
					} else {
						
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdBeldeToGetChallengeStatus. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				} else {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdBeldeToGetChallengeStatus. Error parsing the response from server. Error: {0}", www.error));
					}
					
					beRes(false, www.error);
				}
				
			} else {

				accumTime += timePassedInSeconds;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdBeldeToGetChallengeStatus. Command timeout");
					}
					
					waiting = false;
					
					// On timeout the request object stays in www until the next GetChallengeStatus
					// call replaces it.
					beRes(false, www.error);
				}
			}
		}
	}

}
