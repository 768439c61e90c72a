/*
 * Sends a leaderboard id, a time span, a player id and a list of friend ids to the server and
 * returns the decoded reply through a GarvaRoRes callback. When the friends array is null,
 * GetScoresFriends answers at once. Otherwise it posts a request and leaves it in static fields
 * for Update to poll. Update, called repeatedly, waits for completion or timeout, extracts the
 * [res]/[err] text, decodes a successful payload with StringUtil.DecodeFrom64 and calls the
 * callback once. A new call replaces any pending request and callback.
 */
using UnityEngine;

public class CmdLeaderboardGetScoresFriends 
{
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    private static WWW           www;
    private static bool          waiting    = false;
    private static float         accumTime  = 0f;
    private static GarvaRoRes  beRes;
    private static float         lastTime;
    
    public static void GetScoresFriends(string lbId, LeaderboardTime lbt, string playerId, string[] friends, GarvaRoRes cbfn)
    {
        beRes = cbfn;
        
        string friendsStr = string.Empty;
        string lbid     = StringUtil.EncodeTo64(lbId);
        string psid     = StringUtil.EncodeTo64(playerId);
        // fs collects the encoded friend ids joined by dots.
        string fs       = string.Empty;
        
        // A null array skips the network entirely; an empty array still sends a request.
        if (friends != null)
        {
            // Loop on all friends and add them to a string
            for (int i = 0; i < friends.Length - 1; i++)
            {
                friendsStr += friends[i] + "; ";
                fs += StringUtil.EncodeTo64(friends[i]) + ".";
            }
            
            // Guard for an empty array, where Length - 1 would be -1; in that case fs stays empty.
            if (friends.Length > 0)
                fs += StringUtil.EncodeTo64(friends[friends.Length - 1]);
            
            // Example: with two friends, dt is <lbid>.<lbt>.<psid>.<f1>.<f2>; with none, it ends
            // in a dot followed by nothing.
            string dt = string.Format("{0}.{1}.{2}.{3}", lbid , (int)lbt, psid ,fs);
            
            WWWForm form = new WWWForm();
            // Op code for this command.
            form.AddField("op", "lbgsf");
            form.AddField("dt", dt);
            
            // Request state is set only on this branch, so the null case below leaves waiting as
            // it was.
            www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
            waiting   = true;
            accumTime = 0f;
            lastTime  = Time.realtimeSinceStartup;
        }
        else
        {
            // With null friends, the callback fires synchronously inside this call, with success
            // and an empty result. No request is made, but beRes has already been replaced, so a
            // request still pending from an earlier call will report to this callback.
            beRes(true, string.Empty);
        }
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Unscaled real-time delta since the previous poll.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared before the callback is called, so a new call made from the callback
                // stays pending.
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
                            // Same tag arithmetic as the other commands: "[res]ab[/res]" gives
                            // start 5 and length 7 - 0 - 6 + 1 = 2.
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            // The payload is decoded before delivery, as in GetScores.
                            beRes(true, StringUtil.DecodeFrom64(res));
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            if (pos != -1)
                            {
                                // Server error text, not decoded.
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
                                
                                // The raw reply is embedded when neither tag is present.
                                beRes(false, string.Format("Error parsing the response from server. Response: {0}", resp));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardGetScores. Response: null")); 
                        
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardGetScores. Error parsing the response from server. Server Error: {0}", www.error)); 
                    
                    // The transport error is passed straight to the callback.
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // The timeout check only runs while the request is unfinished.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardGetScores. Command timeout");
                    
                    // Polling ends here; only a new GetScoresFriends call with a non-null friends
                    // array restarts it.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
