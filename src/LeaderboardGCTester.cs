/*
 * Editor-visible IMGUI test panel for the Game Center leaderboard backend. Its buttons log in,
 * open the leaderboard dashboard, and fetch either the top scores or the friends' scores. Each
 * fetch callback reads the backend's stored score list and logs it one line per entry. Because of
 * ExecuteInEditMode, OnGUI also draws in the editor outside Play mode.
 */
using UnityEngine;
using System.Collections.Generic;
using GpgsLeaderboards;


[ExecuteInEditMode]
public class LeaderboardGCTester : MonoBehaviour {

	public int boxPosX, boxPosY;

	void OnGUI () {
		
		
		// Every rect below is relative to this group's origin, so boxPosX and boxPosY move the
		// whole 800x600 panel at once.
		GUI.BeginGroup (new Rect (boxPosX, boxPosY, 800, 600));
		
		GUI.Box (new Rect (0,0,800,600), string.Empty);
		
		GUI.Label(new Rect(10, 10,280,22), "Game Center Tester");
		
		if(GUI.Button(new Rect(10,30, 400,120), "Login")) {
			BackendGameCenter.GetInstance().AuthenticatePlayer(null,
				delegate(bool finishOk, string err) { Debug.Log("Login: " + finishOk + " " + err); },
				delegate(bool finishOk, string err) { Debug.Log("Logged out"); });
		}
		
		if(GUI.Button(new Rect(10,180, 400,120), "Show Leaderboards")) {
			BackendLeaderboardsGameCenter.GetInstance().ShowDashboard();
		}
		
		if(GUI.Button(new Rect(10,360, 290,120), "Get Leaderboards")) {
			// The callback only receives success and error text; the score list is read afterwards
			// through GetScoreData, so it shows whatever the backend stored from this request.
			BackendLeaderboardsGameCenter.GetInstance().GetScores("score", 0, 10, LeaderboardTime.ALL_TIME,
				delegate(bool finishOk, string err) { onGetScoreResult(BackendLeaderboardsGameCenter.GetInstance().GetScoreData(), finishOk, err); });
		}
		
		if(GUI.Button(new Rect(310,360, 290,120), "Get Leaderboards Friends")) {
			// Maps each friend of the local Social user to its id string, which becomes the filter
			// for the friends query.
			string[] friendIds = System.Array.ConvertAll(Social.localUser.friends, f => f.id);
			BackendLeaderboardsGameCenter.GetInstance().GetScoresFriends("score", LeaderboardTime.ALL_TIME, friendIds,
				delegate(bool finishOk, string err) { onGetScoreResult(BackendLeaderboardsGameCenter.GetInstance().GetScoreData(), finishOk, err); });
		}
		
		
		GUI.EndGroup ();
	}
	
	void onGetScoreResult (List<GameLeaderboard> lb, bool finishOk, string err) {
		if(finishOk) {
			if(lb==null) {
				Debug.Log("lb is null");
				return;
			}
			// An empty list is logged but does not return; the loop below then runs zero times.
			if(lb.Count==0) {
				Debug.Log("lb.Count is zero");
			}
			for(int i=0; i<lb.Count; i++) {
				Debug.Log(string.Format("{0}. {1}: {2}", lb[i].rank, lb[i].playerAlias, lb[i].score));
			}
		}
		else {
			Debug.Log("finishOK is false");
		}
	}
}
