/*
 * Sends a signed "gdobd" request for the offer of one date and answers through the stored callback
 * once Update, polled every frame, sees the request finish, fail or time out. GetOfferByDate fills
 * the static request, callback and timers, and Update reads them. Update parses the [res] or [err]
 * block and clears waiting before it calls back, so a request calls back at most once.
 */
using System;
using UnityEngine;

/// <summary>
/// Asks the server for the daily offer running on a date (yyyyMMdd). The [res] payload is the offer as DailyOfferInfo
/// reads it: "yyyyMMdd;days;discount;itemId".
/// State is static: a new call replaces a pending one.
/// </summary>
public class CmdGetOfferByDateDO {
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";

	private static WWW www;
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;

	/// <summary>
	/// Update calls cbfn with no null check, so a callback must be given.
	/// </summary>
	public static void GetOfferByDate(string token, DateTime date, BlackLordRes cbfn) {
		beRes = cbfn;
		// The invariant culture keeps the day in Gregorian calendar digits on any device culture,
		// so the hash and the server see the same text.
		string day = date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
		// The hash covers "token.day", so the server can check both parts it is sent.
		string md5Sum = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}", token, day)));
		string data = string.Format("{0}.{1}.{2}", token, day, md5Sum);

		WWWForm form = new WWWForm();
		form.AddField("op", "gdobd");
		form.AddField("dt", data);

		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		// Resetting both timers starts the timeout from this send; otherwise a replaced request's
		// elapsed time would carry over.
		accumTime = 0f;
		lastTime = Time.realtimeSinceStartup;
	}

	/// Polls the request; call it every frame until the callback fires.
	public static void Update() {
		if (waiting) {
			// Real time is measured on every polled frame, so a pause or a changed timeScale does
			// not stretch the timeout.
			float diff = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;

			if (www.isDone) {
				// Waiting is cleared before the callback, so a callback that sends a new request
				// leaves that one pending.
				waiting = false;
				if (www.error == null) {
					string response = StringUtil.ASCIIGetString(www.bytes);
					if (response != null) {
						int indexBeg = response.IndexOf(RES_BEGIN);
						if (indexBeg != -1) {
							// The length works out to the payload's length because "[/res]" is one
							// character longer than "[res]": for "[res]42[/res]", start 5, length
							// 7 - 0 - 6 + 1 = 2, giving "42".
							string res = response.Substring(indexBeg + RES_BEGIN.Length, response.IndexOf(RES_END) - indexBeg - RES_END.Length + 1);
							beRes(true, res);
						}
						else {
							indexBeg = response.IndexOf("[err]");
							if (indexBeg != -1) {
								string resErr = response.Substring(indexBeg + "[err]".Length, response.IndexOf("[/err]") - indexBeg - "[/err]".Length + 1);
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdGetOfferByDateDO. Response: {0}", resErr));
								}
								beRes(false, resErr);
							}
							else {
								if (BlackLordInfo.Instance.showDebugMessages) {
									Debug.Log(string.Format("CmdGetOfferByDateDO. Error parsing the response from server. Response: {0}", response));
								}
								// Neither tag was found, so the whole response goes into the error
								// text.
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
						Debug.Log(string.Format("CmdGetOfferByDateDO. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else {
				accumTime += diff;
				if (accumTime > BlackLordInfo.Instance.timeout) {
					if (BlackLordInfo.Instance.showDebugMessages) {
						Debug.Log("CmdGetOfferByDateDO. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
