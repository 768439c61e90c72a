using UnityEngine;

/// <summary>
/// Sends again the replies the server has not taken: received matches the player has finished
/// stay in the cached list until their reply goes through. Starts after startDelay, then tries one
/// match at a time, retryDelay after each answer; stops when none is left.
/// </summary>
public class VersusMatchReplyRetrier : MonoBehaviour
{
    public float startDelay = 3;
    public float retryDelay = 5;

    private float nextTryCooldown = 0;
    private float time = 0;
    private bool stopTrying = false;
    private bool waitingServer = false;

    public void Update()
    {
        if (!VersusMatchDataManager.USE_MULTIPLAYER || stopTrying || waitingServer || VersusMatchDataManager.Instance == null)
        {
            return;
        }
        if (time < startDelay)
        {
            time += Time.deltaTime;
            return;
        }
        if (nextTryCooldown > 0)
        {
            nextTryCooldown -= Time.deltaTime;
            return;
        }

        VersusMatchData[] finished = VersusMatchListDataCache.GetMatchesList().GetReceivedAndFinishedMatches();
        if (finished.Length == 0)
        {
            stopTrying = true;
        }
        else if (!VersusMatchDataManager.IsWaiting() && !CmdGetToken.IsWaiting())
        {
            waitingServer = true;
            VersusMatchDataManager.SendMatchReplyToServer(finished[0], OnSendMatchReplyResponse);
        }
    }

    /// <summary>
    /// A failed reply is retried retryDelay seconds after the response.
    /// </summary>
    private void OnSendMatchReplyResponse(bool res)
    {
        waitingServer = false;
        nextTryCooldown = retryDelay;
    }
}
