/*
 * IMGUI test panel with a single button that queues four item-purchase reports and one device-info
 * report, all with fixed values, through SolnoLioPlayerInfoManager. The manager then sends them
 * one after another.
 */
using UnityEngine;
using BeldeToWrapper;
using System;
using GpgsLeaderboards;

[ExecuteInEditMode]
public class SolnoLioPlayerInfoTester : MonoBehaviour {

	public int boxPosX, boxPosY;
	
	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	
	private bool waitingData;
	private String resultOp = String.Empty;
	
	// Use this for initialization
	void Start () {		

	}
	
	void OnGUI () {		
		
		GUI.BeginGroup (new Rect (boxPosX, boxPosY, 800, 120));
		
		GUI.Box (new Rect (0,0,800,120), string.Empty);
		
		GUI.Label(new Rect(10, 10,280,22), "Player Info Manager");
		
		int width = 40;
	
		if(GUI.Button(new Rect(10,width, 120,40), "Send Data")) {
			// The first call starts sending if the manager is idle; the rest queue behind it and
			// go out in call order.
			SolnoLioPlayerInfoManager.Instance.AddItemBuyInfo("pp", 1, 100);
			SolnoLioPlayerInfoManager.Instance.AddItemBuyInfo("pp", 2, 200);
			SolnoLioPlayerInfoManager.Instance.AddItemBuyInfo("pp", 3, 300);
			SolnoLioPlayerInfoManager.Instance.AddItemBuyInfo("pp", 4, 400);	
			// Queued last, so it is sent only after the four purchase reports have succeeded or
			// been dropped.
			SolnoLioPlayerInfoManager.Instance.AddDevInfo("pp", "platform", "model", "1");						
		}

		GUI.EndGroup ();		
		
		if(waitingData) {
			GUI.Box (new Rect (0,Screen.height-32,Screen.width,22), "Waiting...");
		}
		
	}

	
}
