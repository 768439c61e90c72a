/*
 * Asks the leaderboard server for one player's score on one leaderboard and hands the reply to a
 * GarvaRoRes callback. GetScore posts the request and keeps the request and the callback in static
 * fields. Update must be called repeatedly afterwards; it polls until the request finishes or the
 * timeout runs out. It then extracts the [res] or [err] text and calls the callback once with a
 * success flag. Only one lookup can be pending, because a new GetScore call replaces the stored
 * request and callback.
 */
using UnityEngine;

public class CmdLeaderboardGetScoreById 
{
    /// <summary>
    /// The length sum in Update relies on the closing tag being one character longer than the
    /// opening tag.
    /// </summary>
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    private static WWW           www;
    private static bool          waiting    = false;
    /// <summary>
    /// Elapsed real seconds for the current request, reset by GetScore.
    /// </summary>
    private static float         accumTime  = 0f;
    private static GarvaRoRes  beRes;
    private static float         lastTime;
    
    public static void GetScore(string playerId, string lbId, GarvaRoRes cbfn)
    {
        beRes = cbfn;
        
        // Both ids go through StringUtil.EncodeTo64 before hashing and sending.
        string psid     = StringUtil.EncodeTo64(playerId);
        string lbid     = StringUtil.EncodeTo64(lbId);
        // The hash is taken over the same two encoded fields that open dt, joined with a dot; this
        // request carries no token.
        string hashkey  = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}", psid, lbid)));
        // Resulting shape: <psid>.<lbid>.<hashkey>.
        string dt       = string.Format("{0}.{1}.{2}", psid, lbid, hashkey);
        
        WWWForm form = new WWWForm();
        // lbgsid is the op code for this lookup.
        form.AddField("op", "lbgsid");
        form.AddField("dt", dt);
        
        www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        // From here Update starts polling; without Update calls the callback never fires.
        waiting   = true;
        accumTime = 0f;
        lastTime  = Time.realtimeSinceStartup;
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Delta from the previous poll, in unscaled real seconds.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared first, so a callback that starts a new GetScore keeps its own waiting
                // flag.
                waiting = false;
                
                if (www.error == null)
                {
                    string resp = StringUtil.ASCIIGetString(www.bytes);

                    if (resp != null)
                    {
                        // A [res] tag anywhere in the reply wins over an [err] tag.
                        int pos = resp.IndexOf(RES_BEGIN);
                        
                        // RES is valid -> SUCCESS
                        if (pos != -1)
                        {
                            // For "[res]7[/res]": start 5, RES_END at 6, length 6 - 0 - 6 + 1 = 1,
                            // giving "7". No decoding is applied here.
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            beRes(true, res);
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            if (pos != -1)
                            {
                                // The error text is cut out with the same offsets as [res].
                                string err = resp.Substring(pos + "[err]".Length, resp.IndexOf("[/err]") - pos - "[/err]".Length + 1);
                                
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardGetScoreById. Response: {0}", err)); 
                                
                                beRes(false, err);
                            }

                            // FORMAT ERROR -> FAILURE
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardGetScoreById. Error parsing the response from server. Response: {0}", resp)); 
                                
                                // Neither tag was found, so the whole raw reply goes into the
                                // failure message.
                                beRes(false, string.Format("Error parsing the response from server. Response: {0}", resp));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardGetScoreById. Response: null")); 
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardGetScoreById. Error parsing the response from server. Response: {0}", www.error)); 
                    
                    // The transport error from WWW is passed through unchanged.
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // The comparison is strictly greater-than: with a timeout of 5, failure comes on
                // the first poll where the summed time exceeds 5 seconds.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardGetScoreById. Command timeout");
                    
                    // Polling stops, and later Update calls do nothing until the next GetScore.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
