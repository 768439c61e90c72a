using System;
using UnityEngine;

/// <summary>
/// Runs OnGUI in edit mode too, so the button can send requests outside play mode.
/// </summary>
[ExecuteInEditMode]
public class ServerDateTester : MonoBehaviour
{
    public int boxPosX = 0;
    public int boxPosY = 0;

    /// <summary>
    /// Not cleared on a new request, so the previous date stays visible until the callback replaces
    /// it.
    /// </summary>
    private string serverDate = "<no value>";

    private DateTime startOperationTime; // tells when the operation began
    private TimeSpan operationTimeLen; // tells how much time the operation took

    private bool waitingData; // tells if the example is waiting for data

    void OnGUI()
    {
        // Calculate tests area.
        GUI.BeginGroup(new Rect(boxPosX, boxPosY, 300, 180));
        GUI.Box(new Rect(0, 0, 300, 180), string.Empty);

        GUI.Label(new Rect(10, 10, 280, 22), "Get Server Date");

        // Show the operation result
        GUI.Label(new Rect(10, 40, 280, 22), string.Format("Server Date: {0}", serverDate));

        // Show the operation time
        GUI.Label(new Rect(10, 70, 280, 22), string.Format("Operation time: {0} seconds", operationTimeLen.TotalSeconds));

        if (GUI.Button(new Rect(10, 110, 280, 60), "Get Server Date"))
        {
            // Waiting data
            waitingData = true;

            // And also begins to wait
            startOperationTime = DateTime.Now;

            // Send request
            ServerDate.Instance.GetServerDate(serverDateBackEndRes);
        }

        GUI.EndGroup();

        if (waitingData)
        {
            GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
        }
    }

    private void serverDateBackEndRes(DateTime date)
    {
        // No longer waiting data
        waitingData = false;

        // DateTime.MinValue is the failure signal. Any other value is shown as a date.
        if (date != DateTime.MinValue)
        {
            serverDate = StringUtil.FromDateToString(date);
        }
        else
        {
            serverDate = "<err>";
        }

        // Get hour therefore can get the operation time
        operationTimeLen = DateTime.Now - startOperationTime;
    }
}
