/*
 * Posts a player-stats record under operation "aps" and polls for the reply. AddStat takes a token
 * obtained earlier by PlayerInfoManager and joins token, base64 player id, the four integers and a
 * base64 hash of them with dots. It then stores the WWW request and callback in static fields.
 * PlayerInfoManager.Update calls Update each frame while ADD_PLAYER_STATS is current. Update
 * unwraps "[res]" or "[err]" text, or reports a network error or timeout, through that callback.
 */
using System;
using UnityEngine;

public class CmdPlayerStatsAdd {
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";
	
	private static WWW www;
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;
	
	/// <summary>
	/// There is no busy check, so a call made while a request is pending replaces it and its
	/// callback, and the earlier caller is never notified.
	/// </summary>
	public static void AddStat(string token, string playerId, int installDate, int firstBuyDate, int lastBuyPriceUSD, int tapjoyValue, BlackLordRes cbfn)
	{
		beRes = cbfn;
		
		// A null player id is encoded as base64 of an empty string, so the payload keeps its seven
		// dot-separated fields.
		string playerId64 = playerId != null ? StringUtil.EncodeTo64(playerId) : StringUtil.EncodeTo64(string.Empty);
		string tosendHash = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}.{5}", token, playerId64, installDate, firstBuyDate, lastBuyPriceUSD, tapjoyValue)));
		
		// The field order here must match the order inside the hashed string above, with the hash
		// appended as the seventh field.
		string tosend = string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}", token, playerId64, installDate, firstBuyDate, lastBuyPriceUSD, tapjoyValue, tosendHash);

		WWWForm form = new WWWForm();
		form.AddField("op", "aps");
		form.AddField("dt", tosend);
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		accumTime = 0;
		lastTime = Time.realtimeSinceStartup;
	}
	
	public static void Update()
	{
		if (waiting)
		{
			// Real-time deltas are measured on every polling frame, but they are only added to
			// accumTime while the request is still running.
			float deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			if (www.isDone)
			{
				waiting = false;
				if (www.error == null)
				{
					string resStr = StringUtil.ASCIIGetString(www.bytes);
					if (resStr != null)
					{
                        int idx = resStr.IndexOf(RES_BEGIN);
                        if (idx != -1)
                        {
                            // The tag arithmetic holds because "[/res]" is exactly one character
                            // longer than "[res]". For "xx[res]42[/res]", idx=2 and end=9, so the
                            // length is 9-2-6+1=2 and the result is "42".
                            string result64 = resStr.Substring(idx + RES_BEGIN.Length, resStr.IndexOf(RES_END) - idx - RES_END.Length + 1);
                            beRes(true, result64);
                        }
                        else
                        {
                            idx = resStr.IndexOf("[err]");
                            if (idx != -1)
                            {
                                string errorRes = resStr.Substring(idx + "[err]".Length, resStr.IndexOf("[/err]") - idx - "[/err]".Length + 1);
                                if (BlackLordInfo.Instance.showDebugMessages)
                                {
                                    Debug.Log(string.Format("CmdPlayerInfoAdd. Response: {0}", errorRes));
                                }
                                beRes(false, errorRes);
                            }
                            else
                            {
                                if (BlackLordInfo.Instance.showDebugMessages)
                                {
                                    Debug.Log(string.Format("CmdPlayerInfoAdd. Error parsing the response from server. Response: {0}", resStr));
                                }
                                beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resStr, www.error));
                            }
                        }
					}
					else
					{
						if (BlackLordInfo.Instance.showDebugMessages)
						{
							Debug.Log(string.Format("CmdPlayerInfoAdd. Server Response: null", resStr));
						}
						beRes(false, "The response was null");
					}
				}
				else
				{
					if (BlackLordInfo.Instance.showDebugMessages)
					{
						Debug.Log(string.Format("CmdPlayerInfoAdd. Error parsing the response from server. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else
			{
				accumTime += deltaTime;
				// Exceeding the timeout reports failure once and clears waiting, so later Update
				// calls do nothing until AddStat runs again.
				if (accumTime > BlackLordInfo.Instance.timeout)
				{
					if (BlackLordInfo.Instance.showDebugMessages)
					{
						Debug.Log("CmdPlayerInfoAdd. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
