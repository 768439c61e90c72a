/*
 * Fetches one page of a leaderboard's scores for a given time span and returns the decoded reply
 * through a GarvaRoRes callback. GetScores posts the request and stores the request and the
 * callback statically. Repeated Update calls poll it, and once it completes or times out they
 * parse the [res]/[err] envelope and invoke the callback once. Unlike AddScore and GetScoreById, a
 * successful payload passes through StringUtil.DecodeFrom64 before the callback sees it. A second
 * GetScores before the first finishes replaces the pending request and callback.
 */
using UnityEngine;

public class CmdLeaderboardGetScores 
{
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    private static WWW           www;
    private static bool          waiting    = false;
    private static float         accumTime  = 0f;
    private static GarvaRoRes  beRes;
    private static float         lastTime;
    
    // Requests a page of scores of a leaderboard from the server
    public static void GetScores(string lbId, int startPos, int pageLen, LeaderboardTime lbt, GarvaRoRes cbfn)
    {
        beRes = cbfn;
        
        // Only the leaderboard id is encoded; startPos, pageLen and the LeaderboardTime value go
        // in as plain integers.
        string lbid = StringUtil.EncodeTo64(lbId);
        // No hash is sent. Example: startPos 0, pageLen 10 and an lbt whose value is 1 give
        // <lbid>.0.10.1.
        string dt   = string.Format("{0}.{1}.{2}.{3}", lbid , startPos ,pageLen ,(int)lbt);
        
        WWWForm form = new WWWForm();
        // Op code for this command; the payload goes in dt.
        form.AddField("op", "lbgs");
        form.AddField("dt", dt);
        
        // The request runs in the background, and Update must be called afterwards to collect it.
        www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        waiting   = true;
        
        accumTime = 0f;
        // Start point for the first delta that Update computes.
        lastTime  = Time.realtimeSinceStartup;
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Take the delta since the last poll, then move the reference forward so no interval
            // is counted twice.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared before invoking the callback, so the result fires once and a new
                // GetScores started from inside the callback stays pending.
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
                            // Example: "[res]xyzw[/res]" gives start 5, RES_END at 9 and length 9
                            // - 0 - 6 + 1 = 4, so the text "xyzw" is then decoded.
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            // The payload is decoded before delivery, so callers receive the
                            // decoded text.
                            beRes(true, StringUtil.DecodeFrom64(res));
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            if (pos != -1)
                            {
                                // Error text is delivered raw, without decoding.
                                string err = resp.Substring(pos + "[err]".Length, resp.IndexOf("[/err]") - pos - "[/err]".Length + 1);
                                
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardGetScores. Response: {0}", err)); 
                                
                                beRes(false, err);
                            }
                            
                            // FORMAT ERROR -> FAILURE
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardGetScores. Error parsing the response from server. Response: {0}", resp)); 
                                
                                beRes(false, string.Format("Error parsing the response from server. Response: {0} Error: {1}", resp, www.error));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardGetScores. Server Error: {0}", www.error)); 
                        // Reached when StringUtil.ASCIIGetString returns null after a request that
                        // finished without error.
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardGetScores. Error parsing the response from server. Response: null")); 
                    // Transport failure: the callback gets the WWW error string.
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // The timeout limit is shared with every other command through
                // GarvaRoInfo.Instance.timeout.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardGetScores. Command timeout");
                    
                    // Polling stops on timeout, before the callback runs.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
