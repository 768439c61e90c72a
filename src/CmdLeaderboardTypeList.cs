/*
 * Posts the ltl request, which carries only an op code, and hands the server's decoded reply to a
 * GarvaRoRes callback. List stores the request and the callback in static fields. Update must be
 * called repeatedly to poll the request. On completion or timeout, Update parses the [res]/[err]
 * envelope and invokes the callback once. A successful payload passes through
 * StringUtil.DecodeFrom64 before delivery.
 */
using UnityEngine;

// This class defines the command that gets the list of leaderboard types from the server
public class CmdLeaderboardTypeList
{
    /// <summary>
    /// The length formula in Update relies on RES_END being one character longer than RES_BEGIN.
    /// </summary>
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    static WWW           www;
    static bool          waiting     = false;
    /// <summary>
    /// Summed real seconds since the request began.
    /// </summary>
    static float         accumTime   = 0f;
    static GarvaRoRes  beRes;
    /// <summary>
    /// Reference time for the next delta.
    /// </summary>
    static float         lastTime;

    public static void List(GarvaRoRes cbfn)
    {
        beRes = cbfn;
        
        WWWForm form = new WWWForm();
        // There is no payload besides the op code.
        form.AddField("op", "ltl");

        // Starts the request; only Update collects it.
        www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        waiting   = true;
        // Reset so time from a previous request is not counted.
        accumTime = 0f;
        lastTime  = Time.realtimeSinceStartup;
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Unscaled delta since the last poll.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared before the callback, so a List call made from inside the callback stays
                // pending.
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
                            // For "[res]abcd[/res]": start 5, RES_END at 9, length 9 - 0 - 6 + 1 =
                            // 4, giving "abcd".
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            // The payload is decoded before delivery.
                            beRes(true, StringUtil.DecodeFrom64(res));
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            
                            if (pos != -1)
                            {
                                // Error text, left undecoded.
                                string err = resp.Substring(pos + "[err]".Length, resp.IndexOf("[/err]") - pos - "[/err]".Length + 1);
                                
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardTypeList. Response: {0}", err)); 
                                
                                beRes(false, err);
                            }
                            
                            // FORMAT ERROR -> FAILURE
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardTypeList. Error parsing the response from server. Response: {0}", resp)); 
                                
                                beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resp, www.error));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardTypeList. Server Error: {0}", www.error)); 
                        
                        // The byte conversion gave null.
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardTypeList. Error parsing the response from server. Response: null")); 
                    
                    // The transport error is passed through.
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // Fails only when the summed time is strictly greater than the configured timeout.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardTypeList. Command timeout");
                    
                    // Stops polling before reporting the timeout.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
