/*
 * Sends one receipt-validation request to the BlackLord server and reports the result through a
 * BlackLordRes callback. ValidateReceipt starts the request and records the start time. Update
 * must then be called repeatedly, for example once per frame, to poll for completion or a timeout.
 * All state is static, so starting a new request replaces the pending request and its callback.
 */
using System;
using UnityEngine;

public class CmdValidateReceipt
{
    private const string GAME_ID = "rf_ios";
    private const string CMD_VERSION = "2";

    private const string RES_BEGIN = "[res]";
    private const string RES_END = "[/res]";

    private static WWW www;
    private static bool waiting = false;
    private static float accumTime = 0;
    private static BlackLordRes beRes;
    private static float lastTime;

    public static void ValidateReceipt(string receiptBase64, bool isTest, BlackLordRes cbfn)
    {
        beRes = cbfn;

        // Packs everything into one dot-separated field: game id, command version, receipt, and
        // "1" or "0" for the test flag.
        string data = string.Format("{0}.{1}.{2}.{3}", GAME_ID, CMD_VERSION, receiptBase64, isTest ? "1" : "0");

        WWWForm form = new WWWForm();
        form.AddField("op", "irv");
        form.AddField("dt", data);

        www = new WWW(BlackLordInfo.Instance.GetURL(), form);

        waiting = true;
        accumTime = 0;
        CmdValidateReceipt.lastTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Measures time with realtimeSinceStartup deltas and adds them up only while the request is
    /// still running. The total is compared with BlackLordInfo's timeout. waiting is cleared before
    /// the callback runs, so each request reports exactly once.
    /// </summary>
    public static void Update()
    {
        if (waiting)
        {
            float deltaTime = Time.realtimeSinceStartup - CmdValidateReceipt.lastTime;
            CmdValidateReceipt.lastTime = Time.realtimeSinceStartup;

            if (www.isDone)
            {
                waiting = false;
                if (www.error == null)
                {
                    string res = StringUtil.ASCIIGetString(www.bytes);
                    int pos = res.IndexOf(RES_BEGIN);
                    if (pos != -1)
                    {
                        // The length works out to end − (pos + 5) because "[/res]" is one
                        // character longer than "[res]". For "[res]ok[/res]", pos=0 and end=7,
                        // giving length 2 from index 5, which is "ok".
                        string data = res.Substring(pos + RES_BEGIN.Length, res.IndexOf(RES_END) - (pos + RES_END.Length) + 1);
                        beRes(true, data);
                    }
                    else
                    {
                        pos = res.IndexOf("[err]");
                        if (pos != -1)
                        {
                            // The same arithmetic applies to the error tags: "[err]" is 5
                            // characters and "[/err]" is 6, so only the text between them is
                            // passed on.
                            string data = res.Substring(pos + "[err]".Length, res.IndexOf("[/err]") - (pos + "[/err]".Length) + 1);
                            beRes(false, data);
                        }
                        else
                        {
                            beRes(false, string.Format("[ERR] Error parsing the response of the command ValidateReceipt from server. Response: {0} Error: {1}", res, www.error));
                        }
                    }
                }
                else
                {
                    beRes(false, www.error);
                }
            }
            else
            {
                accumTime += deltaTime;
                if (accumTime > BlackLordInfo.Instance.timeout)
                {
                    waiting = false;
                    beRes(false, "Timeout");
                }
            }
        }
    }
}
