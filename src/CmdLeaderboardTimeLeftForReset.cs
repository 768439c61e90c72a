/*
 * Sends the lbttr request to the server and passes the reply text to a GarvaRoRes callback. The
 * request carries only an op code, with no player or leaderboard data, and the request and
 * callback are stored in static fields. Update must then be called repeatedly; it polls until
 * completion or timeout, pulls the text between the [res] or [err] tags, and calls the callback
 * once without decoding the payload. A second call before completion replaces the pending request
 * and callback.
 */
using UnityEngine;

public class CmdLeaderboardTimeLeftForReset 
{
    /// <summary>
    /// The length formula in Update subtracts RES_END.Length - 1, which equals RES_BEGIN.Length.
    /// </summary>
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    private static WWW           www;
    private static bool          waiting     = false;
    private static float         accumTime   = 0f;
    private static GarvaRoRes  beRes;
    private static float         lastTime;
    
    // Sends a message to the server in order to get the time left for the reset
    public static void GetTimeLeftForReset(GarvaRoRes cbfn)
    {
        beRes = cbfn;

        // There is no dt field; the op alone defines the request.
        WWWForm form = new WWWForm();
        form.AddField("op", "lbttr");
        
        // Starts the request; the result is only collected by Update.
        www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        waiting   = true;
        
        // Fresh timer for this request.
        accumTime = 0f;
        lastTime  = Time.realtimeSinceStartup;
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Seconds since the last poll, measured in real time.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared before the callback, so a new request started from the callback stays
                // active.
                waiting = false;
                
                if (www.error == null)
                {
                    string resp = StringUtil.ASCIIGetString(www.bytes);

                    if (resp != null)
                    {
                        int pos = resp.IndexOf(RES_BEGIN);
                        
                        // RES is valid -> SUCCESS
                        if (pos != -1)
                        {
                            // For "[res]3600[/res]": start 5, RES_END at 9, length 9 - 0 - 6 + 1 =
                            // 4, giving "3600", which is delivered as a string without conversion.
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            beRes(true, res);
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            
                            if (pos != -1)
                            {
                                // The error tags use the same offsets.
                                string err = resp.Substring(pos + "[err]".Length, resp.IndexOf("[/err]") - pos - "[/err]".Length + 1);
                                
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardTimeLeftForReset. Response: {0}", err)); 
                                
                                beRes(false, err);
                            }
                            
                            // FORMAT ERROR -> FAILURE
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardTimeLeftForReset. Error parsing the response from server. Response: {0}", resp)); 
                                
                                // The raw reply is included when no tag is found.
                                beRes(false, string.Format("Error parsing the response from server. Response: {0}", resp));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardTimeLeftForReset. Server Response: null")); 
                        
                        // A null conversion result is reported as its own failure.
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardTimeLeftForReset. Error parsing the response from server. Error: {0}", www.error)); 
                    
                    // WWW's transport error goes straight to the callback.
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // Only checked while the request is unfinished.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardTimeLeftForReset. Command timeout");
                    
                    // Polling stops before the failure callback.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
