/*
 * Posts the definition of a leaderboard type to the server: its id, name, ordering flag and score
 * bounds. It reports the outcome through a GarvaRoRes callback. Add sends the values and keeps the
 * request and callback statically. Update, called repeatedly afterwards, polls until the request
 * completes or times out, extracts the [res] or [err] text and invokes the callback once. A later
 * Add before completion replaces the pending request and callback.
 */
using UnityEngine;

public class CmdLeaderboardTypeAdd
{
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    static WWW           www;
    static bool          waiting    = false;
    static float         accumTime  = 0f;
    static GarvaRoRes  beRes;
    static float         lastTime;
    
    public static void Add(string id, string name, bool lowToHigh, int minScore, int maxScore , GarvaRoRes cbfn)
    {
        beRes = cbfn;
        
        // Each value goes in its own form field, unencoded and without a hash, unlike the dt-based
        // commands.
        WWWForm form = new WWWForm();
        form.AddField("op",         "lta");
        form.AddField("id",         id);
        form.AddField("name",       name);
        // The flag is sent as the literal text "true" or "false".
        form.AddField("lowToHigh",  (lowToHigh == true) ? "true" : "false");
        // minScore and maxScore are integers, sent through WWWForm's int overload.
        form.AddField("minScore",   minScore);
        form.AddField("maxScore",   maxScore);
  
        // The request is started here, and Update collects it.
        www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        waiting   = true;
        // Timer reset for the new request.
        accumTime = 0f;
        lastTime  = Time.realtimeSinceStartup;
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Real-time delta since the previous poll.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared before the callback, so the result is delivered once.
                waiting = false;
                
                if (www.error == null)
                {
                    string resp = StringUtil.ASCIIGetString(www.bytes);

                    if (resp != null)
                    {
                        // [res] is checked before [err].
                        int pos = resp.IndexOf(RES_BEGIN);
                        
                        // RES is valid -> SUCCESS
                        if (pos != -1)
                        {
                            // For "[res]ok[/res]": start 5, length 7 - 0 - 6 + 1 = 2, giving "ok",
                            // which is passed on undecoded.
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            beRes(true, res);
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            
                            if (pos != -1)
                            {
                                // The error text is extracted with the same offsets.
                                string err = resp.Substring(pos + "[err]".Length, resp.IndexOf("[/err]") - pos - "[/err]".Length + 1);
                                
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardTypeAdd. Response: {0}", err)); 
                                
                                beRes(false, err);
                            }
                            
                            // FORMAT ERROR -> FAILURE
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardTypeAdd. Error parsing the response from server. Response: {0}", resp)); 
                                
                                beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resp, www.error));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardTypeAdd. Server Error: {0}", www.error));     
                        
                        // Reported when the byte conversion yields null.
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardTypeAdd. Error parsing the response from server. Response: null")); 
                    
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // Compared in seconds against the GarvaRoInfo timeout.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardTypeAdd. Command timeout");
                    
                    // Polling ends before the failure callback runs.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
