using UnityEngine;

/// <summary>
/// Asks the server for the daily offer running today. The [res] payload is the offer as DailyOfferInfo reads it:
/// "yyyyMMdd;days;discount;itemId" (the start date, the days it runs, the discount in percent, the shop item).
/// State is static: a new call replaces a pending one.
/// </summary>
public class CmdGetOfferDO {
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";

	private static WWW www;
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;

	public static void GetOffer(string token, BlackLordRes cbfn) {
		beRes = cbfn;
		string md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}", token)));
		string data = string.Format("{0}.{1}", token, md5Sum);

		WWWForm form = new WWWForm();
		form.AddField("op", "gdo");
		form.AddField("dt", data);

		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		accumTime = 0f;
		lastTime = Time.realtimeSinceStartup;
	}

	/// Polls the request; call it every frame until the callback fires.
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
									Debug.Log(string.Format("CmdGetOfferDO. Response: {0}", resErr));
								}
								beRes(false, resErr);
							}
							else {
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdGetOfferDO. Error parsing the response from server. Response: {0}", response));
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
						Debug.Log(string.Format("CmdGetOfferDO. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else {
				accumTime += diff;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdGetOfferDO. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
