using System;
using UnityEngine;

/// @class CmdDevInfoAdd
/// Statis class that adds relevant information about a player device to tthen server.
public class CmdDevInfoAdd {
	
	/// <summary>
	/// Update's substring arithmetic relies on RES_END being exactly one character longer than
	/// RES_BEGIN.
	/// </summary>
	const string RES_BEGIN = "[res]";
	const string RES_END = "[/res]";
	
	/// The web request enqueued to the server.
	private static WWW www;
	/// Indicates if a response hasn't been received yet from the server.
	private static bool waiting;
	/// Accumulated time of this command.
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;
	
	/// Main method to invoke on this class, which sends the device information to the server. 
	/// @param token Token sent with the request.
	/// @param devId Unique device ID (can be blank if Platform is unity).
	/// @param platformName Name of the platfom on which is the plugin running.
	/// @param modelName  Model of the device on which is the plugin running.
	/// @param soVersion Version of the operative system.
	public static void AddDevInfo(string token, string devId, string platformName, string modelName, string soVersion, BlackLordRes cbfn) {
		// Only one request is tracked. A second call before the reply replaces www and the
		// callback, so the first reply is never delivered.
		beRes = cbfn;
		// A null field is sent as the encoding of an empty string, so the message always has six
		// dot-separated fields.
		string devId64 = devId != null ? StringUtil.EncodeTo64(devId) : StringUtil.EncodeTo64(string.Empty);
		string platformName64 = platformName != null ? StringUtil.EncodeTo64(platformName) : StringUtil.EncodeTo64(string.Empty);
		string modelName64 = modelName != null ? StringUtil.EncodeTo64(modelName) : StringUtil.EncodeTo64(string.Empty);
		string soVersion64 = soVersion != null ? StringUtil.EncodeTo64(soVersion) : StringUtil.EncodeTo64(string.Empty);
		
		// The hash covers the same five fields, in the same order, that precede it in data. The
		// token is joined unencoded, so a dot inside it would shift every later field.
		string md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}", 
				token, devId64, platformName64, modelName64, soVersion64)));
		string data = string.Format("{0}.{1}.{2}.{3}.{4}.{5}", token, devId64, platformName64, modelName64, soVersion64, md5Sum);
		
		WWWForm form = new WWWForm();
		form.AddField("op", "adi");
		form.AddField("dt", data);
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		// Saving of the start time of the command
		accumTime = 0f;
		// Real time is used so the timeout is not affected by Time.timeScale.
		lastTime = Time.realtimeSinceStartup;
	}

	/// Method to invoke on this class in the Unity Update() method, so this command will be executed. 
	public static void Update() {
		if (waiting) {
			// Calculating elapsed time
			float diff = Time.realtimeSinceStartup - lastTime;
			// Each tick measures from the previous Update call; the first tick measures from the
			// moment the request was created.
			lastTime = Time.realtimeSinceStartup;
			
			// If we have received a response....
			if (www.isDone) {
				// This is cleared before the callback runs, so the callback can start a new
				// command.
				waiting = false;
				// If there is no error in the response...
				if (www.error == null) {
					string response = StringUtil.ASCIIGetString(www.bytes);
					if (response != null) {
						int indexBeg = response.IndexOf(RES_BEGIN);
						if (indexBeg != -1) {
							// The length works out to endIndex - begIndex - 5, which is the text
							// between the tags. For "[res]ok[/res]" the start is 5 and the length
							// is 7 - 0 - 5 = 2, giving "ok". The closing tag must come after the
							// opening one.
							string res = response.Substring(indexBeg + RES_BEGIN.Length, response.IndexOf(RES_END) - indexBeg - RES_END.Length + 1);
							beRes(true, res);
						}
						else {
							indexBeg = response.IndexOf("[err]");
							if (indexBeg != -1) {
								string resErr = response.Substring(indexBeg + "[err]".Length, response.IndexOf("[/err]") - indexBeg - "[/err]".Length + 1);
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdPlayerInfoAdd. Response: {0}", resErr));
								}
								beRes(false, resErr);
							}
							else {
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdPlayerInfoAdd. Error parsing the response from server. Response: {0}", response));
								}
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", response, www.error));
							}
						}
					}
					else {
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdPlayerInfoAdd. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				}
				else {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdPlayerInfoAdd. Error parsing the response from server. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else { // If there was a timeout, this command is canceled.
				// Time counts only while the request is not done, so a reply that arrives before
				// the limit is still handled.
				accumTime += diff;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdPlayerInfoAdd. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
