using System;
using UnityEngine;

/// @class CmdPlayerInsertVar
/// Statis class that inserts a var in the player's event context.
public class CmdPlayerInsertVar {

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
	
	/// @param devId Device (the unique device ID) that we just began to play with.
	/// @param varName Var to insert.
	/// @param varParam1 Value of the field.
	/// @param varParam2 Value of an optional additional field.
	/// @param varParam3 Value of an optional additional field.
	public static void InsertVar(string devId, string varName, string varParam1, string varParam2, string varParam3, BlackLordRes cbfn) {
		// Insert and update build the same payload; only the op field differs.
		InsertOrUpdateVar(true, devId, varName, varParam1, varParam2, varParam3, cbfn);
	}
	
	/// @param devId Device (the unique device ID) that we just began to play with.
	/// @param varName Var to update.
	/// @param varParam1 Value of the field.
	/// @param varParam2 Value of an optional additional field.
	/// @param varParam3 Value of an optional additional field.
	public static void UpdateVar(string devId, string varName, string varParam1, string varParam2, string varParam3, BlackLordRes cbfn) {
		InsertOrUpdateVar(false, devId, varName, varParam1, varParam2, varParam3, cbfn);
	}
	
	/// Main method on this class, which sends the insert or update var request to the server. 
	private static void InsertOrUpdateVar(bool insert, string devId, string varName, string varParam1, string varParam2, string varParam3, BlackLordRes cbfn) {
		// A call made while a reply is pending is dropped. No request is sent, and its cbfn is
		// never called.
		if (waiting) {
			Debug.Log("InsertVar was called but the command is still waiting for a previous response.");
			return;
		}
			
		// The callback is stored before validation. When the zero-parameter check below returns,
		// it is stored but never called.
		beRes = cbfn;
		string varParam1_64 = null;
		string varParam2_64 = null;
		string varParam3_64 = null;
		int lenVarParams = 0;
		
		string devId64 = StringUtil.EncodeTo64(devId);
		string varName64 = StringUtil.EncodeTo64(varName);
		// Parameters count only from the left. varParam2 is ignored when varParam1 is null, and
		// varParam3 when varParam2 is null, so (a, null, c) sends one value.
		if (varParam1 != null) {
			++lenVarParams;
			varParam1_64 = StringUtil.EncodeTo64(varParam1);
			if (varParam2 != null) {
				++lenVarParams;
				varParam2_64 = StringUtil.EncodeTo64(varParam2);
				if (varParam3 != null) {
					++lenVarParams;
					varParam3_64 = StringUtil.EncodeTo64(varParam3);
				}
			}
		}
		string md5Sum = null;
		string data = null;
		// Without a first parameter nothing is sent and waiting stays false.
		if (lenVarParams == 0) {
			Debug.LogError("InsertVar/UpdateVar. varParam1 is null");
			return;
		}
		else if (lenVarParams == 1) {
			// The count 1 to 3 sits between varName and the values in both the hash input and
			// data. For example, two values give "dev.name.2.p1.p2.hash".
			md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}", 
				devId64, varName64, 1, varParam1_64)));
			data = string.Format("{0}.{1}.{2}.{3}.{4}", devId64, varName64, 1, varParam1_64, md5Sum);
		}
		else if (lenVarParams == 2) {
			md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}", 
				devId64, varName64, 2, varParam1_64, varParam2_64)));
			data = string.Format("{0}.{1}.{2}.{3}.{4}.{5}", devId64, varName64, 2, varParam1_64, varParam2_64, md5Sum);
		}
		else if (lenVarParams == 3) {
			md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}.{5}", 
				devId64, varName64, 3, varParam1_64, varParam2_64, varParam3_64)));
			data = string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}", devId64, varName64, 3, varParam1_64, varParam2_64, varParam3_64, md5Sum);
		}
		
		WWWForm form = new WWWForm();
        // "pivar" and "puvar" are the only difference between insert and update.
        if (insert) {
			form.AddField("op", "pivar");
		}
		else {
			form.AddField("op", "puvar");
		}
		form.AddField("dt", data);
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		// Saving of the start time of the command
		accumTime = 0f;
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
				// Clearing this before the callback lets the callback call InsertVar or UpdateVar
				// without hitting the pending guard.
				waiting = false;
				// If there is no error in the response...
				if (www.error == null) {
					string response = StringUtil.ASCIIGetString(www.bytes);
					if (response != null) {
						int indexBeg = response.IndexOf(RES_BEGIN);
						if (indexBeg != -1) {
							// For "[res]ok[/res]" the start is 5 and the length is 7 - 0 - 5 = 2,
							// giving "ok". The closing tag must follow the opening one.
							string res = response.Substring(indexBeg + RES_BEGIN.Length, response.IndexOf(RES_END) - indexBeg - RES_END.Length + 1);
							beRes(true, res);
						}
						else {
							indexBeg = response.IndexOf("[err]");
							if (indexBeg != -1) {
								string resErr = response.Substring(indexBeg + "[err]".Length, response.IndexOf("[/err]") - indexBeg - "[/err]".Length + 1);
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdPlayerInsertVar. Response: {0}", resErr));
								}
								beRes(false, resErr);
							}
							else {
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdPlayerInsertVar. Error parsing the response from server. Response: {0}", response));
								}
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", response, www.error));
							}
						}
					}
					else {
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdPlayerInsertVar. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				}
				else {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdPlayerInsertVar. Error parsing the response from server. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else { // If there was a timeout, this command is canceled.
				// Only time spent not done counts, so a reply before the limit is still handled.
				accumTime += diff;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdPlayerInsertVar. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
