using UnityEngine;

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
