using UnityEngine;

/// <summary>
/// Sends a match the player raced to the server, which stores it for the receiver and answers the new
/// match's id. The match goes as base64 of its JSON, without its id (the server gives one).
/// State is static, so one request is tracked at a time and a new call replaces a pending one; the
/// callback comes from Update, which must be called every frame until it fires.
/// </summary>
public class CmdVersusMatchSendMatch {
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";

	private static WWW www;
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;

	public static void SendMatch(string playerId, VersusMatchData matchData, string token, BlackLordRes cbfn) {
		beRes = cbfn;

		string psid = StringUtil.EncodeTo64(playerId);
		string match = StringUtil.EncodeTo64(MiniJSON.jsonEncode(matchData.Serialize()));
		string hashkey = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}", token, psid, match)));
		string data = string.Format("{0}.{1}.{2}.{3}", token, psid, match, hashkey);

		WWWForm form = new WWWForm();
		form.AddField("op", "vsm");
		form.AddField("dt", data);

		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		accumTime = 0f;
		lastTime = Time.realtimeSinceStartup;
	}

	public static void Update() {
		if (waiting) {
			float diff = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;

			if (www.isDone) {
				waiting = false;
				if (www.error == null) {
					string response = StringUtil.ASCIIGetString(www.bytes);
					if (response != null) {
						int indexBeg = response.IndexOf(RES_BEGIN);
						if (indexBeg != -1) {
							string res = response.Substring(indexBeg + RES_BEGIN.Length, response.IndexOf(RES_END) - indexBeg - RES_END.Length + 1);
							beRes(true, res);
						}
						else {
							indexBeg = response.IndexOf("[err]");
							if (indexBeg != -1) {
								string resErr = response.Substring(indexBeg + "[err]".Length, response.IndexOf("[/err]") - indexBeg - "[/err]".Length + 1);
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdVersusMatchSendMatch. Response: {0}", resErr));
								}
								beRes(false, resErr);
							}
							else {
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdVersusMatchSendMatch. Error parsing the response from server. Response: {0}", response));
								}
								beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", response, www.error));
							}
						}
					}
					else {
						beRes(false, "The response was null");
					}
				}
				else {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log(string.Format("CmdVersusMatchSendMatch. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else {
				accumTime += diff;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdVersusMatchSendMatch. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
