/*
 * Posts a virtual-currency purchase under operation "pvcb" and polls the reply from the Update
 * that PlayerInfoManager calls each frame while VC_BUY is current. VirtualCurrencyBuy turns the
 * price into whole cents and sends token, base64 device id, item id, cents and a base64 hash of
 * those four as one dot-joined field. Unlike the other commands, it refuses to start while a
 * request is pending. Update then reports one success or failure through the stored callback.
 */
using System;
using UnityEngine;

public class CmdPlayerVirtualCurrencyBuy {
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";
	
	private static WWW www;
	private static bool waiting;
	private static float accumTime;
	private static BlackLordRes beRes;
	private static float lastTime;
	
	public static void VirtualCurrencyBuy(string token, string devId, int vcItemId, float price, BlackLordRes cbfn)
	{
		// A call made while a request is in flight is logged and dropped. The pending callback is
		// kept, and the dropped caller receives no callback at all.
		if (waiting)
		{
			Debug.Log("VirtualCurrencyBuy was called but the command is still waiting for a previous response.");
			return;
		}
		
		
		beRes = cbfn;
		
		string devId64 = StringUtil.EncodeTo64(devId);
		// Price will be sent in cents.
		float priceCents = price * 100;
		// The cast truncates toward zero, so 2.75 becomes 275, while 1.005 becomes 100 because the
		// fraction of a cent is dropped.
		int intPrice = (int)priceCents;
		// The hash uses the integer cent value rather than the float, so the hashed and sent price
		// fields are identical strings.
		string tosendHash = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}", token, devId64, vcItemId, intPrice)));
		string tosend = string.Format("{0}.{1}.{2}.{3}.{4}", token, devId64, vcItemId, intPrice, tosendHash);
		
		WWWForm form = new WWWForm();
		form.AddField("op", "pvcb");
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
			float deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			if (www.isDone)
			{
				// Clearing waiting before invoking the callback lets the callback start another
				// purchase without being rejected by the busy check.
				waiting = false;
				if (www.error == null)
				{
					string resStr = StringUtil.ASCIIGetString(www.bytes);
					if (resStr != null)
					{
                        int idx = resStr.IndexOf(RES_BEGIN);
                        if (idx != -1)
                        {
                            // As with "[res]abc[/res]" (idx 0, end 8, length 8-0-6+1=3, giving
                            // "abc"), the extracted text lies strictly between the two tags.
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
                                    Debug.Log(string.Format("CmdPlayerVirtualCurrencyBuy. Response: {0}", errorRes));
                                }
                                beRes(false, errorRes);
                            }
                            else
                            {
                                if (BlackLordInfo.Instance.showDebugMessages)
                                {
                                    Debug.Log(string.Format("CmdPlayerVirtualCurrencyBuy. Error parsing the response from server. Response: {0}", resStr));
                                }
                                beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resStr, www.error));
                            }
                        }
					}
					else
					{
						if (BlackLordInfo.Instance.showDebugMessages)
						{
							Debug.Log(string.Format("CmdPlayerVirtualCurrencyBuy. Server Response: null", resStr));
						}
						beRes(false, "The response was null");
					}
				}
				else
				{
					if (BlackLordInfo.Instance.showDebugMessages)
					{
						Debug.Log(string.Format("CmdPlayerVirtualCurrencyBuy. Error parsing the response from server. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else
			{
				accumTime += deltaTime;
				// On timeout, waiting is cleared before the callback, so a retry issued from the
				// callback is accepted.
				if (accumTime > BlackLordInfo.Instance.timeout)
				{
					if (BlackLordInfo.Instance.showDebugMessages)
					{
						Debug.Log("CmdPlayerVirtualCurrencyBuy. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
}
