/*
 * Fetches one challenge in a chosen language from the server and hands the text inside the reply's
 * [res] tags to a callback. GetChallenge converts the language through BeldeToLanguageUtil, signs
 * the fields and launches the POST, leaving the request, callback and timing in static fields.
 * Update polls that request and must keep being called until it reports. Every path in Update that
 * ends the wait clears waiting before calling back, so a request started from inside the callback
 * is not cancelled.
 */
using System;
using UnityEngine;

/// <summary>
/// A class used to query a challenge
/// </summary>
public class CmdBeldeToGetChallenge {
	const string RES_BEGIN = "[res]";
	const string RES_END = "[/res]";	
	
	private static WWW www;	
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;
	
	public static void GetChallenge(int challengeId, BeldeToLanguage language, string token, BlackLordRes cbfn) {
		
		beRes = cbfn;
		Debug.Log(string.Format("GetChallenge. challengeId: {0}", challengeId));
		
		// The language string, not the enum, goes into both the signature and the payload, so both
		// carry the same text.
		string languageStr = BeldeToLanguageUtil.GetLanguageString(language);
		// For example, token "t", challengeId 5 and language string L hash "t.5.L" and post
		// "t.5.L.S", where S is the encoded hash.
		string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(String.Format("{0}.{1}.{2}", token, challengeId, languageStr)));
		string data = string.Format("{0}.{1}.{2}.{3}", token, challengeId, languageStr, hashedToken);

		WWWForm form = new WWWForm();
		form.AddField( "op", "fmg" );
		form.AddField( "dt", data );
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		
		waiting = true;
		accumTime = 0;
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
				// Cleared before the callback runs, so a callback that starts a new GetChallenge
				// keeps its own waiting flag set.
				waiting = false;
				
				if (www.error == null) 
				{
					// The body is decoded by StringUtil.ASCIIGetString; a null result is reported
					// as a failure below.
					string resultString = StringUtil.ASCIIGetString(www.bytes);

					if (resultString != null) 
					{
						int index = resultString.IndexOf(RES_BEGIN);
						if (index != -1) 
						{
							// Takes the text between [res] and [/res]: the start is index + 5 and
							// the length is closingIndex - index - 5.
							string response = resultString.Substring(index + RES_BEGIN.Length, resultString.IndexOf(RES_END) - index - RES_END.Length + 1);
							
							beRes(true, response);
						} 
						else 
						{
							index = resultString.IndexOf("[err]");
							if (index != -1) {
								string error = resultString.Substring(index + "[err]".Length, resultString.IndexOf("[/err]") - index - "[/err]".Length + 1);
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToGetChallenge. Response: {0}", error));
								}
								
								beRes(false, error);
							} else {
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToGetChallenge. Error parsing the response from server. Response: {0}", resultString));
								}
								
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, www.error));
							}
						}
					} else {
						
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdBeldeToGetChallenge. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				} else {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdBeldeToGetChallenge. Error parsing the response from server. Error: {0}", www.error));
					}
					
					beRes(false, www.error);
				}
				
			} else {

				accumTime += timePassedInSeconds;
				// The comparison is strictly greater-than: with a timeout of 10, the wait ends on
				// the first Update where accumulated time passes 10 seconds.
				if (accumTime > BlackLordInfo.Instance.timeout) {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdBeldeToGetChallenge. Command timeout");
					}
					
					waiting = false;
					
					beRes(false, www.error);
				}
			}
		}
	}
}
