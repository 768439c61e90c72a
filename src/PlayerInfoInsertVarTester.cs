/*
 * An IMGUI panel for inserting or updating a named player variable with up to three parameters
 * through PlayerInfoManager. Both buttons send the same fields and share one callback. The manager
 * calls the variable command directly without a token step, and waitingData shows a "Waiting..."
 * bar until that callback runs.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class PlayerInfoInsertVarTester : MonoBehaviour {

	public int boxPosX;
	public int boxPosY;
	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	private bool waitingData;

	private string resultOp = "";
	
	private string devId = "";
	private string varName = "";
	private string varParam1 = "";
	private string varParam2 = "";
	private string varParam3 = "";
	
    void OnGUI()
	{
        GUI.BeginGroup(new Rect(boxPosX, boxPosY, 320, 360));
        GUI.Box(new Rect(  0,   0, 320, 360), "");
		
		GUI.Label(new Rect(10,  10, 280, 22), "Insert or Update Variable");

		int curY = 30;
		GUI.Label(new Rect(10, curY, 290, 22), "Dev Id");
		curY += 22;
		devId = GUI.TextField(new Rect(10, curY, 290, 22), devId);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Var Name");
		curY += 22;
		varName = GUI.TextField(new Rect(10, curY, 290, 22), varName);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Param 1");
		curY += 22;
		varParam1 = GUI.TextField(new Rect(10, curY, 290, 22), varParam1);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Param 2");
		curY += 22;
		varParam2 = GUI.TextField(new Rect(10, curY, 290, 22), varParam2);
		curY += 22;
		GUI.Label(new Rect(10, curY, 290, 22), "Param 3");
		curY += 22;
		varParam3 = GUI.TextField(new Rect(10, curY, 290, 22), varParam3);
		curY += 22;
		// The five label/field pairs move curY from 30 to 250, and this gap places the buttons at
		// 272–312 and 316–356, just inside the 360-high box.
		curY += 22;
		if (GUI.Button(new Rect(10, curY, 285, 40), "Insert Var"))
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			
			// Only parameters 2 and 3 turn empty text into null; Param 1 is passed as typed, even
			// when it is empty.
			PlayerInfoManager.Instance.InsertVar(devId, varName, varParam1, varParam2.Length == 0 ? null : varParam2, varParam3.Length == 0 ? null : varParam3, new BlackLordRes(onPlayerVarInsertedRes));
		}
		if (GUI.Button(new Rect(10, curY + 44, 285, 40), "Update Var"))
		{
			waitingData = true;
			startOperationTime = DateTime.Now;
			
			// This uses the same argument mapping as Insert Var; only the manager method differs.
			PlayerInfoManager.Instance.UpdateVar(devId, varName, varParam1, varParam2.Length == 0 ? null : varParam2, varParam3.Length == 0 ? null : varParam3, new BlackLordRes(onPlayerVarInsertedRes));
		}
		
		GUI.EndGroup();
		if (waitingData)
		{
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
	}

	/// <summary>
	/// The same handler serves both insert and update, and it ignores whether the operation
	/// succeeded.
	/// </summary>
	private void onPlayerVarInsertedRes(bool res, string str)
	{
		waitingData = false;
	}
}
