/*
 * Posts a new challenge, given as a JSON string, to the server URL from BlackLordInfo and reports
 * the outcome through a callback. AddChallenge builds and starts the request and keeps it, with
 * its callback, in static fields. Update must then be called repeatedly; on completion, server
 * error or timeout it clears the waiting flag and invokes the callback once. Because the state is
 * static, only one request can be pending, and a second AddChallenge call replaces the pending
 * request and its callback.
 */
using System;
using UnityEngine;

/// <summary>
/// A class used to add a challenge
/// </summary>
public class CmdBeldeToAddChallenge {
	/// <summary>
	/// The reply payload lies between these tags. The substring arithmetic below relies on the
	/// closing tag being exactly one character longer than the opening one.
	/// </summary>
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";	
	
	private static WWW www;	
	/// <summary>
	/// True from AddChallenge until a result or timeout is delivered; Update does nothing while it
	/// is false.
	/// </summary>
	private static bool waiting;
	/// <summary>
	/// Seconds of real time spent waiting, compared against BlackLordInfo.Instance.timeout.
	/// </summary>
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;
	
	public static void AddChallenge(string json, string token, BlackLordRes cbfn) {
		
		beRes = cbfn;
		
		string encodedJson = StringUtil.EncodeTo64(json);
		// The signature is the token and the encoded JSON joined with a dot, hashed, then encoded;
		// the server receives "token.encodedJson.signature" in the dt field.
		string hashedToken = StringUtil.EncodeTo64(Hasher.Hash(String.Format("{0}.{1}", token, encodedJson)));
		string data = string.Format("{0}.{1}.{2}", token, encodedJson, hashedToken);

		WWWForm form = new WWWForm();
		form.AddField( "op", "fmi" );
		form.AddField( "dt", data );
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		
		Debug.Log(string.Format("CmdBeldeToAddChallenge. json: {0}", encodedJson));
		
		waiting = true;
		accumTime = 0;
		// Uses unscaled real time, so the timeout still advances when Time.timeScale is zero.
		lastTime = Time.realtimeSinceStartup;
	}

	public static void Update() {
		
		if (waiting) {
			float timePassedInSeconds = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			if (www.isDone) {
				
				waiting = false;
				
				if (www.error == null) {

					string resultString = StringUtil.ASCIIGetString(www.bytes);

					if (resultString != null) {
						int index = resultString.IndexOf(RES_BEGIN);
						if (index != -1) {
							// The length works out to end - (index + 5). For "[res]ok[/res]",
							// index is 0 and the closing tag is at 7, so the length is 7 - 0 - 6 +
							// 1 = 2, giving "ok".
							string response = resultString.Substring(index + RES_BEGIN.Length, resultString.IndexOf(RES_END) - index - RES_END.Length + 1);
							
							beRes(true, response);
					
						} else {
							
							index = resultString.IndexOf("[err]");
							if (index != -1) {
								
								string error = resultString.Substring(index + "[err]".Length, resultString.IndexOf("[/err]") - index - "[/err]".Length + 1);
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToAddChallenge. Response: {0}", error));
								}
								
								beRes(false, error);
							} else {
								
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdBeldeToAddChallenge. Error parsing the response from server. Response: {0}", resultString));
								}
								
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resultString, www.error));
							}
						}
					} else {
						
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdBeldeToAddChallenge. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				} else {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdBeldeToAddChallenge. Error parsing the response from server. Error: {0}", www.error));
					}
					
					beRes(false, www.error);
				}
				
			} else {

				// This is the real-time delta since the previous Update, so the timeout counts
				// wall-clock time between calls rather than the number of calls.
				accumTime += timePassedInSeconds;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdBeldeToAddChallenge. Command timeout");
					}
					
					waiting = false;
					
					beRes(false, www.error);
				}
			}
		}
	}
}
