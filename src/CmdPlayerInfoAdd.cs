using System;
using UnityEngine;

/// @class CmdPlayerInfoAdd
/// Statis class that adds relevant information about a player to tthen server.
public class CmdPlayerInfoAdd {
	
	/// <summary>
	/// The substring arithmetic in Update relies on RES_END being one character longer than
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
	
	/// Main method to invoke on this class, which sends the player information to the server. 
	public static void AddInfo(string token, string playerId, string devId, string playerName, string playerUserName, bool isMale, 
								DateTime birthdate, string email, string location, string locId, BlackLordRes cbfn) {
		// Only one request is tracked. Calling again before the reply replaces www and the
		// callback, so the earlier reply is lost.
		beRes = cbfn;
		string playerId64 = playerId != null ? StringUtil.EncodeTo64(playerId) : StringUtil.EncodeTo64(string.Empty);
		string devId64 = devId != null ? StringUtil.EncodeTo64(devId) : StringUtil.EncodeTo64(string.Empty);
		string playerName64 = playerName != null ? StringUtil.EncodeTo64(playerName) : StringUtil.EncodeTo64(string.Empty);
		string playerUserName64 = playerUserName != null ? StringUtil.EncodeTo64(playerUserName) : StringUtil.EncodeTo64(string.Empty);
		// Gender is always either "m" or "f".
		string gender = isMale ? "m" : "f";
		// The date is day, month and four-digit year with no separators. For example, 5 March 1990
		// gives "05031990".
		string birthdateS = string.Format("{0:00}{1:00}{2:0000}", birthdate.Day, birthdate.Month, birthdate.Year);
		string email64 = email != null ? StringUtil.EncodeTo64(email) : StringUtil.EncodeTo64(string.Empty);
		string location64 = location != null ? StringUtil.EncodeTo64(location) : StringUtil.EncodeTo64(string.Empty);
		string locId64 = locId != null ? StringUtil.EncodeTo64(locId) : StringUtil.EncodeTo64(string.Empty);
	
		// The ten fields are hashed in the same order they appear in data, and the digest becomes
		// the eleventh field. The token and the date are joined unencoded.
		string md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}.{7}.{8}.{9}", 
				token, playerId64, devId64, playerName64, playerUserName64, gender, birthdateS, email64, location64, locId64)));
		string data = string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}.{7}.{8}.{9}.{10}", 
				token, playerId64, devId64, playerName64, playerUserName64, gender, birthdateS, email64, location64, locId64, md5Sum);
		
		WWWForm form = new WWWForm();
		form.AddField("op", "api");
		form.AddField("dt", data);
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		// Saving of the start time of the command
		accumTime = 0f;
		// Real time keeps the timeout independent of Time.timeScale.
		lastTime = Time.realtimeSinceStartup;
	}

	/// Method to invoke on this class in the Unity Update() method, so this command will be executed. 
	public static void Update() {
		if (waiting) {
			// Calculating elapsed time
			float diff = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			// If we have received a response....
			if (www.isDone) {
				// This is cleared before the callback, so the callback may issue a new AddInfo.
				waiting = false;
				// If there is no error in the response...
				if (www.error == null) {
					string response = StringUtil.ASCIIGetString(www.bytes);
					if (response != null) {
						int indexBeg = response.IndexOf(RES_BEGIN);
						if (indexBeg != -1) {
							// For "x[res]42[/res]", begIndex is 1 and endIndex is 8, so the start
							// is 6 and the length is 8 - 1 - 5 = 2, giving "42". This requires the
							// closing tag to follow the opening one.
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
				// Only not-done ticks count toward the timeout; a reply within the limit is
				// processed normally.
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
