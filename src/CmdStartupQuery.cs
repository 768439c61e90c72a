/*
 * Sends one startup query to the server and reports its outcome through a callback, with all state
 * held in static fields, so only one query is tracked at a time. SendStartupQuery builds a signed,
 * dot-separated payload, posts it as form fields and starts the timeout clock. Update must then be
 * called repeatedly. Each call checks the pending request and either extracts the text between the
 * result or error tags, or reports a transport error or timeout. Calling SendStartupQuery again
 * before the first request finishes replaces both the request and the callback.
 */
using System;
using UnityEngine;

public class CmdStartupQuery : MonoBehaviour
{
    private const string RES_BEGIN = "[res]";
    private const string RES_END = "[/res]";

    /// <summary>
    /// Pending request. Update reads it only while waiting is true.
    /// </summary>
    static WWW www;
    static bool waiting;
    /// <summary>
    /// Seconds spent waiting, compared with GarvaRoInfo.Instance.timeout.
    /// </summary>
    static float accumTime;

    /// <summary>
    /// Callback for the current query. It receives true with the decoded result text, or false with
    /// an error message.
    /// </summary>
    static GarvaRoRes beRes;

    static float lastTime;

    /* Send info to the server */
    public static void SendStartupQuery(string devId, string playerId, BeldeToLanguage language, bool testingMobs, int cmdFilter, string token, GarvaRoRes cbfn)
    {
        // The callback is stored before the request exists, so Update always finds it set once
        // waiting becomes true.
        beRes = cbfn;

        string lang = BeldeToLanguageUtil.GetLanguageString(language);

        string encDevId = StringUtil.EncodeTo64(devId);
        string encPlayerId = StringUtil.EncodeTo64(playerId);

        // The signature hashes the same six dot-joined fields that form the message, then
        // Base64-encodes the hash.
        string subtkn = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}.{5}", token, encDevId, encPlayerId, lang, testingMobs ? "1" : "0", cmdFilter)));

        // The payload is token.encDevId.encPlayerId.lang.flag.cmdFilter.subtkn, where flag is 1 or
        // 0 and the last field is the signature above.
        string msg = string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}", token, encDevId, encPlayerId, lang, testingMobs ? "1" : "0", cmdFilter, subtkn);

        WWWForm form = new WWWForm();
        form.AddField("op", "sq4");
        form.AddField("dt", msg);

        www = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        waiting = true;

        // Resetting both values makes the timeout count from this send and not from an earlier
        // query.
        accumTime = 0;
        lastTime = Time.realtimeSinceStartup;
    }

    public static void Update()
    {
        if (waiting)
        {
            // Elapsed time comes from realtimeSinceStartup, so it is not affected by
            // Time.timeScale.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            if (www.isDone)
            {
                // Waiting is cleared before the callback runs, so the callback can start a new
                // query without it being cancelled.
                waiting = false;

                if (www.error == null)
                {
                    string text = StringUtil.ASCIIGetString(www.bytes);

                    if (text != null)
                    {
                        int idx = text.IndexOf(RES_BEGIN);

                        // Parse the result
                        if (idx != -1)
                        {
                            // The length works out because RES_END is one character longer than
                            // RES_BEGIN. For example, "[res]abc[/res]" gives idx 0, a start of 5,
                            // and a length of 8 - 0 - 6 + 1 = 3, which yields "abc". The closing
                            // tag must follow the opening one.
                            string data = text.Substring(idx + RES_BEGIN.Length, text.IndexOf(RES_END) - idx - RES_END.Length + 1);

                            if (GarvaRoInfo.Instance.showDebugMessages)
                            {
                                Debug.Log(string.Format("CmdStartupQuery.GetStartupInfo. Received: {0}", data));
                            }

                            // Only the successful result is Base64-decoded. Error text at the
                            // branches below is passed on as received.
                            beRes(true, StringUtil.DecodeFrom64(data));
                        }
                        else
                        {
                            // Parse an error
                            idx = text.IndexOf("[err]");

                            if (idx != -1)
                            {
                                // Uses the same length formula as the result tags, which relies on
                                // "[/err]" being one character longer than "[err]".
                                string error = text.Substring(idx + "[err]".Length, text.IndexOf("[/err]") - idx - "[/err]".Length + 1);

                                if (GarvaRoInfo.Instance.showDebugMessages)
                                {
                                    Debug.Log(string.Format("CmdStartupQuery.GetStartupInfo. Received with error: {0}", error));
                                }

                                beRes(false, error);
                            }
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                {
                                    Debug.Log(string.Format("CmdStartupQuery.GetStartupInfo. Received with error. Raw text: {0}", text));
                                }

                                beRes(false, string.Format("Error parsing the response from server. Response: {0}", text));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                        {
                            Debug.Log(string.Format("CmdStartupQuery.GetStartupInfo. Error parsing the response from server. Response: null"));
                        }

                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                    {
                        Debug.Log(string.Format("CmdStartupQuery.GetStartupInfo. Error: {0}", www.error));
                    }

                    beRes(false, www.error);
                }
            }
            else
            {
                // Time is accumulated only while the request is still unfinished.
                accumTime += deltaTime;

                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                    {
                        Debug.Log(string.Format("CmdStartupQuery.GetStartupInfo. Command timeout"));
                    }

                    // On timeout the request is abandoned, the callback gets false, and later
                    // Update calls do nothing until the next send.
                    waiting = false;
                    beRes(false, www.error);
                }
            }
        }
    }
}
