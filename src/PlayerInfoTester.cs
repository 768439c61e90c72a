/*
 * Draws an IMGUI form, in play mode and in the editor, for entering player profile fields.
 * Pressing Add Info submits them to PlayerInfoManager.AddPlayerInfo. While the request is pending,
 * waitingData shows a "Waiting..." strip at the bottom of the screen. onPlayerInfoRes clears the
 * strip when the manager calls back.
 */
using System;
using System.Globalization;
using UnityEngine;

[ExecuteInEditMode]
public class PlayerInfoTester : MonoBehaviour
{
	
	/// <summary>
	/// Top-left corner of the 320×460 panel, in screen pixels.
	/// </summary>
	public int boxPosX = 0;
	public int boxPosY = 0;

	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	private bool waitingData = false;

	private string resultOp = String.Empty;
	
	private string playerId = String.Empty;
	private string playerName = String.Empty;
	private string playerUserName = String.Empty;
	private string isMaleStr = String.Empty;
	private string birthdateStr = String.Empty;
	private string email = String.Empty;
	private string location = String.Empty;
	private string locId = String.Empty;
	
	void OnGUI ()
	{
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, 320, 460));

		GUI.Box (new Rect (0, 0, 320, 460), String.Empty);

		GUI.Label(new Rect(10, 10, 280, 22), "Player Info");
		
		// Each label plus text field takes 44 px. The eight fields end at 30 + 8×44 = 382, and the
		// extra 22 px gap puts the button at 404–444, inside the 460 px box.
		int curY = 30;

		GUI.Label(new Rect(10, curY, 290, 22), "Player Id");
		curY += 22;
		playerId = GUI.TextField(new Rect(10, curY, 290, 22), playerId);
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "Player Name");
		curY += 22;
		playerName = GUI.TextField(new Rect(10, curY, 290, 22), playerName); 
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "Player UserName");
		curY += 22;
		playerUserName = GUI.TextField(new Rect(10, curY, 290, 22), playerUserName); 
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "Is Male? (true or false)");
		curY += 22;
		isMaleStr = GUI.TextField(new Rect(10, curY, 290, 22), isMaleStr); 
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "Birthdate (DDMMYYYY)");
		curY += 22;
		birthdateStr = GUI.TextField(new Rect(10, curY, 290, 22), birthdateStr); 
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "e-Mail");
		curY += 22;
		email = GUI.TextField(new Rect(10, curY, 290, 22), email); 
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "Location");
		curY += 22;
		location = GUI.TextField(new Rect(10, curY, 290, 22), location); 
		curY += 22;
		
		GUI.Label(new Rect(10, curY, 290, 22), "Location Id");
		curY += 22;
		locId = GUI.TextField(new Rect(10, curY, 290, 22), locId); 
		curY += 22;
		
		
		curY += 22;
	 
		if (GUI.Button (new Rect(10, curY, 285, 40), "Add Info")) 
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			// An empty field maps to DateTime.MinValue. Any other text must match ddMMyyyy
			// exactly, or ParseExact throws a FormatException out of OnGUI.
			DateTime birthdate = birthdateStr == String.Empty ? DateTime.MinValue : DateTime.ParseExact(birthdateStr, "ddMMyyyy", CultureInfo.InvariantCulture);
			// The device id comes from SystemInfo rather than the form. Only a case-insensitive
			// "true" counts as male, and any other text means false.
			PlayerInfoManager.Instance.AddPlayerInfo(playerId, SystemInfo.deviceUniqueIdentifier, playerName, playerUserName, isMaleStr.ToLower() == "true",
				birthdate, email, location, locId, new BlackLordRes(this.onPlayerInfoRes));
		}
		
		GUI.EndGroup();
	 
		if (waitingData) 
		{
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
	}
	
	/// <summary>
	/// Clears the waiting strip on both success and failure. The result flag and message are not
	/// used.
	/// </summary>
	private void onPlayerInfoRes(bool res, string str)
	{
		waitingData = false;

	}
}
