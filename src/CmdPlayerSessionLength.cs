/*
 * Sends one session-length report as a form POST and then polls it frame by frame. SessionLength
 * builds a dot-separated payload of base64 device id, session id, length and a base64 hash of
 * those three, and starts the request. PlayerInfoManager.Update calls Update while its current
 * command is SESSION_LENGTH. Update reports exactly once per request through the stored callback:
 * the "[res]" body on success, or the "[err]" body, a parse message, the WWW error, or a timeout
 * on failure.
 */
using System;
using UnityEngine;

public class CmdPlayerSessionLength {
	private const string RES_BEGIN = "[res]";
	private const string RES_END = "[/res]";

    /// <summary>
    /// All state is static, so only one request can be tracked; a new SessionLength call replaces
    /// any pending request and callback.
    /// </summary>
    private static WWW www;
    private static bool waiting;
    private static float accumTime;
    private static BlackLordRes beRes;
	private static float lastTime;

	public static void SessionLength(string devId, string sessionId, int sessionLen, BlackLordRes cbfn)
	{
		beRes = cbfn;
		
		string devId64 = StringUtil.EncodeTo64(devId);
		// The hash covers the same three fields, joined by dots, that precede it in the payload,
		// with the device id already base64-encoded.
		string tosendHash = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}", devId64, sessionId, sessionLen)));
		
		string tosend = string.Format("{0}.{1}.{2}.{3}", devId64, sessionId, sessionLen, tosendHash);

		WWWForm form = new WWWForm();
		form.AddField("op", "pisl");
		form.AddField("dt", tosend);
		
		www = new WWW(BlackLordInfo.Instance.GetURL(), form);
		waiting = true;
		accumTime = 0;
		// This seeds the per-frame delta, so the first Update measures from the moment the request
		// was created.
		lastTime = Time.realtimeSinceStartup;
	}
	
	public static void Update()
	{
		if (waiting)
		{
			// Real time is used so that the timeout still advances when Time.timeScale is 0.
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
                            // The length works out to end minus (idx + 5), because "[/res]" is one
                            // character longer than "[res]". For "[res]abc[/res]", idx=0 and
                            // end=8, giving length 3 and the result "abc".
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
                                    Debug.Log(string.Format("SessionLength. Response: {0}", errorRes));
                                }
                                beRes(false, errorRes);
                            }
                            else
                            {
                                if (BlackLordInfo.Instance.showDebugMessages)
                                {
                                    Debug.Log(string.Format("SessionLength. Error parsing the response from server. Response: {0}", resStr));
                                }
                                beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resStr, www.error));
                            }
                        }
					}
					else
					{
						if (BlackLordInfo.Instance.showDebugMessages)
						{
							Debug.Log(string.Format("SessionLength. Server Response: null", resStr));
						}
						beRes(false, "The response was null");
					}
				}
				else
				{
					if (BlackLordInfo.Instance.showDebugMessages)
					{
    					Debug.Log(string.Format("SessionLength. Error parsing the response from server. Error: {0}", www.error));
					}
					beRes(false, www.error);
				}
			}
			else
			{
				accumTime += deltaTime;
				
				if (accumTime > BlackLordInfo.Instance.timeout)
				{
					if (BlackLordInfo.Instance.showDebugMessages)
					{
						Debug.Log("SessionLength. Command timeout");
					}
					waiting = false;
					beRes(false, www.error);
				}
			}
		}
	}
	
}
