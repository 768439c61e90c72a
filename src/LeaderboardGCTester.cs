using UnityEngine;
using System.Collections.Generic;
using GpgsLeaderboards;


/// <summary>
/// ExecuteInEditMode draws these buttons in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class LeaderboardGCTester : MonoBehaviour {

	public int boxPosX, boxPosY;

	void OnGUI () {
		
		
		// The group is 800x600, and the bottom row of buttons ends at y = 480, inside it.
		GUI.BeginGroup (new Rect (boxPosX, boxPosY, 800, 600));
		
		GUI.Box (new Rect (0,0,800,600), string.Empty);
		
		GUI.Label(new Rect(10, 10,280,22), "Game Center Tester");
		
		if(GUI.Button(new Rect(10,30, 400,120), "Login")) {
		}
		
		if(GUI.Button(new Rect(10,180, 400,120), "Show Leaderboards")) {
		}
		
		if(GUI.Button(new Rect(10,360, 290,120), "Get Leaderboards")) {
																	
		}
		
		if(GUI.Button(new Rect(310,360, 290,120), "Get Leaderboards Friends")) {
																	
		}
		
		
		GUI.EndGroup ();
	}
	
	/// <summary>
	/// Success with a null list returns early, while success with an empty list only logs and then
	/// falls through to the loop.
	/// </summary>
	void onGetScoreResult (List<GameLeaderboard> lb, bool finishOk, string err) {
		if(finishOk) {
			if(lb==null) {
				Debug.Log("lb is null");
				return;
			}
			if(lb.Count==0) {
				Debug.Log("lb.Count is zero");
			}
			for(int i=0; i<lb.Count; i++) {
			}
		}
		else {
			Debug.Log("finishOK is false");
		}
	}
}
