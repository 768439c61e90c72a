/*
 * Requests the list of challenges for a language, with two flags, includeTesting and includeAll,
 * and passes the server's reply to a callback. GetChallengeList sends both flags as "1" or "0",
 * signs the joined fields, starts the POST, and records the callback and start time in static
 * fields shared with Update. Update must be called repeatedly and finishes when the request
 * completes or times out. It treats [res] as success and [err] or anything else as failure.
 */
using System;
using UnityEngine;

/// <summary>
/// A class used to query the list of challenges
/// </summary>
public class CmdBeldeToGetChallengeList {
	const string RES_BEGIN = "[res]";
	const string RES_END = "[/res]";	
	
	/// <summary>
	/// The single pending request; a new GetChallengeList call overwrites it along with its
	/// callback.
	/// </summary>
	private static WWW www;	
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;
	
	public static void GetChallengeList(string token, BeldeToLanguage language, bool includeTesting, bool includeAll, BlackLordRes cbfn) 
	{
		
		beRes = cbfn;

		string languageStr = BeldeToLanguageUtil.GetLanguageString(language);
		
		// The flags are sent as "1"/"0" text. For example, token "t", language string L,
		// includeTesting true and includeAll false hash "t.L.1.0".
		string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(String.Format("{0}.{1}.{2}.{3}", token, languageStr, includeTesting ? "1" : "0", includeAll ? "1" : "0")));
		// The data field carries the same four values plus the encoded hash: "t.L.1.0.S".
		string data = string.Format("{0}.{1}.{2}.{3}.{4}", token, languageStr, includeTesting ? "1" : "0", includeAll ? "1" : "0", hashedToken);

		WWWForm form = new WWWForm();
		form.AddField( "op", "fmgl" );
		form.AddField( "dt", data );
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		
		waiting = true;
		accumTime = 0;
		lastTime = Time.realtimeSinceStartup;
	}
	
	public static void Update() {
		if (waiting) {
			// Measured between successive Update calls, so time that passes between calls is still
			// counted on the next call.
			float timePassedInSeconds = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			if (www.isDone) {
				waiting = false;
				
				if (www.error == null) {
					string resultString = StringUtil.ASCIIGetString(www.bytes);

					if (resultString != null) {
						// Success is recognised by the opening tag alone; an [err] block is only
						// looked for when no [res] tag is present.
						int index = resultString.IndexOf(RES_BEGIN);
						if (index != -1) {
							string response = resultString.Substring(index + RES_BEGIN.Length, resultString.IndexOf(RES_END) - index - RES_END.Length + 1);
							
							beRes(true, response);
						} else {
							index = resultString.IndexOf("[err]");
							if (index != -1) {
								
								string error = resultString.Substring(index + "[err]".Length, resultString.IndexOf("[/err]") - index - "[/err]".Length + 1);
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToGetChallengeList. Response: {0}", error));
								}
								
								beRes(false, error);
							} else {
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToGetChallengeList. Error parsing the response from server. Response: {0}", resultString));
								}
								
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, www.error));
							}
						}
					} else {
						
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdBeldeToGetChallengeList. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				} else {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdBeldeToGetChallengeList. Error parsing the response from server. Error: {0}", www.error));
					}
					
					beRes(false, www.error);
				}
				
			} else {

				accumTime += timePassedInSeconds;
				// The timeout limit is read from BlackLordInfo.Instance on each call, so changing
				// it there affects requests already in progress.
				if (accumTime > BlackLordInfo.Instance.timeout) {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdBeldeToGetChallengeList. Command timeout");
					}
					
					waiting = false;
					
					beRes(false, www.error);
				}
			}
		}
	}

}
