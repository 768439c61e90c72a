/*
 * Sends one score submission to the leaderboard server and reports the outcome through a
 * GarvaRoRes callback. AddScore builds and posts the request, then stores the request and the
 * callback in static fields. Nothing completes until the caller keeps calling Update, which polls
 * the request and then invokes the callback once on success, server error, transport error,
 * unparseable reply or timeout. Because all state is static, only one submission can be in flight.
 * A second AddScore call replaces the pending request and callback, so the first callback is then
 * never invoked.
 */
using UnityEngine;

//This class defines the command that sends a score to the server
public class CmdLeaderboardAddScore
{
    /// <summary>
    /// The reply payload sits between these tags. The length formula in Update subtracts
    /// RES_END.Length - 1, which equals RES_BEGIN.Length, so it yields exactly the text between
    /// them.
    /// </summary>
    private const string RES_BEGIN = "[res]";
    private const string RES_END   = "[/res]";

    static WWW           www;
    /// <summary>
    /// True from AddScore until Update delivers a result; Update does nothing while it is false.
    /// </summary>
    static bool          waiting     = false;
    /// <summary>
    /// Real seconds summed across Update calls since the request started, compared against
    /// GarvaRoInfo.Instance.timeout.
    /// </summary>
    static float         accumTime   = 0f;
    static GarvaRoRes  beRes;
    /// <summary>
    /// Time.realtimeSinceStartup at the previous Update, or at AddScore, so each Update adds only
    /// the gap since the last one.
    /// </summary>
    static float         lastTime;

    public static void AddScore(string playerId, string playerAlias, string lbId, int score, int playerLevel, string token, GarvaRoRes cbfn)
    {
        beRes = cbfn;
        
        // The ids and alias go through StringUtil.EncodeTo64 before use; the token and the two
        // integers go in as they are.
        string psid    = StringUtil.EncodeTo64(playerId);
        string palias  = StringUtil.EncodeTo64(playerAlias);
        string lbid    = StringUtil.EncodeTo64(lbId);
        // The hash input is exactly the first six fields of dt, in the same order and joined with
        // the same dots.
        string hashkey = StringUtil.EncodeTo64(Hasher.Hash(string.Format("{0}.{1}.{2}.{3}.{4}.{5}", token, psid, palias, lbid, score, playerLevel)));
        // Example: token T, score 50 and level 3 give T.<psid>.<palias>.<lbid>.50.3.<hashkey>.
        string dt      = string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}", token, psid, palias, lbid, score, playerLevel, hashkey);
        
        WWWForm form = new WWWForm();
        // The op field names the command; the whole payload travels in the single dt field.
        form.AddField("op", "lbas2");
        form.AddField("dt" , dt);

        // The request starts here and is polled later by Update; the URL comes from the shared
        // GarvaRoInfo instance.
        www       = new WWW(GarvaRoInfo.Instance.GetURL(), form);
        waiting   = true;
        
        // Reset the timer so a previous request's elapsed time does not count against this one.
        accumTime = 0f;
        lastTime  = Time.realtimeSinceStartup;
    }
    
    public static void Update()
    {
        if (waiting)
        {
            // Real time since the last poll. Time.realtimeSinceStartup is unaffected by
            // Time.timeScale, so a paused game can still time out.
            float deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            
            // CONNECTION OK
            if (www.isDone == true)
            {
                // Cleared before any callback runs, so the result is delivered once, and a
                // callback that starts a new AddScore keeps its own waiting flag.
                waiting = false;
                
                if (www.error == null)
                {
                    // Bytes become text through StringUtil.ASCIIGetString; a null result is
                    // handled below as its own failure.
                    string resp = StringUtil.ASCIIGetString(www.bytes);

                    if (resp != null)
                    {
                        // [res] is checked first, so a reply containing both tags counts as
                        // success.
                        int pos = resp.IndexOf(RES_BEGIN);
                        
                        // RES is valid -> SUCCESS
                        if (pos != -1)
                        {
                            // Example: resp "[res]42[/res]" gives pos 0, start 5, RES_END at 7 and
                            // length 7 - 0 - 6 + 1 = 2, which yields "42". The text is passed on
                            // without decoding.
                            string res = resp.Substring(pos + RES_BEGIN.Length, resp.IndexOf(RES_END) - pos - RES_END.Length + 1);
                            beRes(true, res);
                        }
                        else
                        {
                            // ERR FROM SERVER -> FAILURE
                            pos = resp.IndexOf("[err]");
                            
                            if (pos != -1)
                            {
                                // Same arithmetic as for [res]: "[err]bad[/err]" yields "bad".
                                string err = resp.Substring(pos + "[err]".Length, resp.IndexOf("[/err]") - pos - "[/err]".Length + 1);
                                
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardAddScore. Response: {0}", err)); 
                                
                                beRes(false, err);
                            }
                            
                            // FORMAT ERROR -> FAILURE
                            else
                            {
                                if (GarvaRoInfo.Instance.showDebugMessages)
                                    Debug.Log(string.Format("CmdLeaderboardAddScore. Error parsing the response from server. Response: {0}", resp)); 
                                
                                beRes(false, 
                                      string.Format("Error parsing the response from server. Response: {0} Error: {1}", 
                                                    resp, 
                                                    www.error));
                            }
                        }
                    }
                    else
                    {
                        if (GarvaRoInfo.Instance.showDebugMessages)
                            Debug.Log(string.Format("CmdLeaderboardAddScore. Server Response: null"));     
                        
                        beRes(false, "The response was null");
                    }
                }
                else
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log(string.Format("CmdLeaderboardAddScore. Error parsing the response from server. Error: {0}", www.error)); 
                    
                    beRes(false, www.error);
                }
            }
            else
            {
                // TIMEOUT
                accumTime += deltaTime;
                // The timeout is measured against summed frame deltas, in the same seconds unit as
                // GarvaRoInfo.Instance.timeout.
                if (accumTime > GarvaRoInfo.Instance.timeout)
                {
                    if (GarvaRoInfo.Instance.showDebugMessages)
                        Debug.Log("CmdLeaderboardAddScore. Command timeout");
                    
                    // Stops polling after the timeout; the request object is not checked again.
                    waiting = false;  
                    beRes(false, www.error);
                }
            }
        }
    }
}
