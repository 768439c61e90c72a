/*
 * An in-editor and in-game IMGUI panel for filling in the device fields and sending them through
 * PlayerInfoManager.AddDevInfo. Each OnGUI pass draws the four text fields, and the button starts
 * the request. A "Waiting..." bar then stays on screen until the result callback clears
 * waitingData.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class AddDevInfoTester : MonoBehaviour {

	public int boxPosX;
	public int boxPosY;
	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	private bool waitingData;
	
	private string resultOp = "";
	
	private string devId = "";
	private string platformName = "";
	private string modelName = "";
	private string soVersion = "";

	void OnGUI()
	{
        GUI.BeginGroup(new Rect(boxPosX, boxPosY, 320, 320));
        GUI.Box(new Rect(  0,   0, 320, 320), "");

		GUI.Label(new Rect(10,  10, 280, 22), "Dev Info");

		// Each label and its field take 22 pixels apiece. The four pairs move curY from 30 to 206,
		// and the extra step below puts the button at 228–268 inside the 320-high box.
		int curY = 30;
		GUI.Label(new Rect(10, curY, 290, 22), "Device Id");
		curY += 22;
		devId = GUI.TextField(new Rect(10, curY, 290, 22), devId);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Platform Name");
		curY += 22;
		platformName = GUI.TextField(new Rect(10, curY, 290, 22), platformName);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Model Name");
		curY += 22;
		modelName = GUI.TextField(new Rect(10, curY, 290, 22), modelName);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "SO Version");
		curY += 22;
		soVersion = GUI.TextField(new Rect(10, curY, 290, 22), soVersion);
		curY += 22;
		curY += 22;

		
		if (GUI.Button(new Rect(10, curY, 285, 40), "Add Info"))
		{
			waitingData = true;
			startOperationTime = DateTime.Now;

			// The manager first fetches a token and only then sends the device data, so the
			// callback arrives after both server round trips.
			PlayerInfoManager.Instance.AddDevInfo(devId, platformName, modelName, soVersion, new BlackLordRes(onDevInfoAddRes));
		}

		GUI.EndGroup();
		// This is drawn after EndGroup, so the bar is placed in screen coordinates along the
		// bottom edge rather than inside the panel.
		if (waitingData)
		{
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
	}

	private void onDevInfoAddRes(bool res, string str)
	{
		// The flag is cleared on success and on failure alike, and the result text is discarded.
		waitingData = false;
	}
}
