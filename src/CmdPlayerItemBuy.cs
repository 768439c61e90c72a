using System;
using UnityEngine;

/// @class CmdPlayerItemBuy
/// Statis class that adds a item bought information to then server.
public class CmdPlayerItemBuy {
	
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
	
	/// Main method to invoke on this class, which sends the item bought information to the server. 
	/// @param token Token sent with the request.
	/// @param devId Unique device ID (can be blank if Platform is unity).
	/// @param itemId Item id
	/// @param skPrice Paid amount in digital currency.
	public static void ItemBuy(string token, string devId, int itemId, int skPrice, BlackLordRes cbfn) {
		// A call while a reply is pending is dropped. Nothing is sent, and this cbfn is never
		// called.
		if (waiting) {
			Debug.Log("ItemBuy was called but the command is still waiting for a previous response.");
			return;
		}
			
		beRes = cbfn;
		string devId64 = StringUtil.EncodeTo64(devId);
		// itemId and skPrice go in as decimal text and the token as is; only devId is encoded.
		// Item 12 at price 300 gives "token.dev64.12.300.hash", with the hash over the first four
		// fields in that order.
		string md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}", token, devId64, itemId, skPrice)));
		string data = string.Format("{0}.{1}.{2}.{3}.{4}", token, devId64, itemId, skPrice, md5Sum);
		
		WWWForm form = new WWWForm();
        form.AddField("op", "pib");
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
				// Clearing this before the callback lets the callback start another ItemBuy.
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
									Debug.Log(string.Format("CmdPlayerItemBuy. Response: {0}", resErr));
								}
								beRes(false, resErr);
							}
							else {
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdPlayerItemBuy. Error parsing the response from server. Response: {0}", response));
								}
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", response, www.error));
							}
						}
					}
					else {
						if (BlackLordInfo.Instance.showDebugMessages) {
							Debug.Log(string.Format("CmdPlayerItemBuy. Server Response: null"));
						}
						beRes(false, "The response was null");
					}
				}
				else {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdPlayerItemBuy. Error parsing the response from server. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else { // If there was a timeout, this command is canceled.
				// Time counts only while not done, so a reply before the limit is still processed.
				accumTime += diff;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdPlayerItemBuy. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
