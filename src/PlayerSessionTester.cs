/*
 * Draws an IMGUI panel for starting and ending a player session through PlayerInfoManager, using a
 * device id typed into the form. Session Start waits for the manager's callback. Session End
 * invokes its handler directly.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class PlayerSessionTester : MonoBehaviour
{	
	public int boxPosX = 0;
	public int boxPosY = 0;

	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	private bool waitingData = false;

	private string resultOp = String.Empty;
	
	private string devId = String.Empty;
	
	void OnGUI ()
	{
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, 320, 220));

		GUI.Box (new Rect (0, 0, 320, 220), String.Empty);

		GUI.Label(new Rect(10, 10, 280, 22), "Player Info");
		
		int curY = 30;

		GUI.Label(new Rect(10, curY, 290, 22), "Device Id");
		curY += 22;
		devId = GUI.TextField(new Rect(10, curY, 290, 22), devId);
		curY += 22;
		
		
		// The gap puts Session Start at y=96 and Session End at 146; both buttons end within the
		// 220 px box.
		curY += 22;
		// Start Session Button

		if (GUI.Button (new Rect(10, curY, 285, 40), "Session Start")) 
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			PlayerInfoManager.Instance.PlayerSessionStart(this.devId,new BlackLordRes(this.onSessionStartRes));
		}
		
		// EndSession button

		if (GUI.Button (new Rect(10, curY + 50, 285, 40), "Session End")) 
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			PlayerInfoManager.Instance.PlayerSessionEnd();
			// PlayerSessionEnd takes no callback here, so the handler runs at once and clears
			// waitingData in the same frame it was set.
			onSessionEndRes(true, String.Empty);
		}
			
		GUI.EndGroup();
	 
		if (waitingData) 
		{
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
	}
	
	private void onPlayerInfoRes(bool res, string str)
	{
		waitingData = false;

	}
	
	private void onSessionStartRes(bool res, string str)
	{
		waitingData = false;

	}
	
	private void onSessionEndRes(bool res, string str)
	{
		waitingData = false;

	}
}
