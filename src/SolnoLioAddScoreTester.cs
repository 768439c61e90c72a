/*
 * IMGUI test panel for posting one leaderboard score. Three text fields collect a player id, a
 * leaderboard id and a score. One button reports the score through the backend from
 * SolnoLioLeaderboardsAndAchievementsBackEnd, and another hands it to
 * SolnoLioLeaderboards.Instance. The online path sets waitingData and a start time;
 * onLeadboardAddScoreRes then clears the flag, measures the elapsed time and stores a result
 * string. Mode has a single value, so OnGUI always shows the add-score controls.
 */
using UnityEngine;
using BeldeToWrapper;
using System;
using GpgsLeaderboards;

[ExecuteInEditMode]
public class SolnoLioAddScoreTester : MonoBehaviour {

	public int boxPosX, boxPosY;

	enum Mode {
		ADD_SCORE
	}
	
	Mode mode;	
	
	private String userId = String.Empty;
	private String lbId = String.Empty;
	private String score = String.Empty;
	
	
	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	
	private bool waitingData;
	private String resultOp = String.Empty;
	private DateTime date;
	private bool addingLeadboard;
	private bool queryingLeadboard;
	
	// Use this for initialization
	void Start () {		

		mode = Mode.ADD_SCORE;
	}
	
	void OnGUI () {		
		
		GUI.BeginGroup (new Rect (boxPosX, boxPosY, 800, 120));
		
		GUI.Box (new Rect (0,0,800,120), string.Empty);
		
		GUI.Label(new Rect(10, 10,280,22), "Leaderboard Type Manager");
		
		switch(mode) {
		case Mode.ADD_SCORE:
			ShowAddScoreGUI();
			break;
		}
	
		GUI.EndGroup ();		
		
		if(waitingData) {
			// This is drawn outside the group, so it is placed against the whole screen: a
			// 22-pixel bar whose top is 32 pixels above the bottom edge.
			GUI.Box (new Rect (0,Screen.height-32,Screen.width,22), "Waiting...");
		}
		
	}
	

	
	void ShowAddScoreGUI() {
		
		int width = 40;
		GUI.Label(new Rect(10, 40,290,22), "User Id");
		userId = GUI.TextField(new Rect(10, 40+22,200,22), userId);
		
		GUI.Label(new Rect(220,40,290,22), "Leaderboard Id");
		lbId = GUI.TextField(new Rect(220, 40+22,200,22), lbId);	
		
		GUI.Label(new Rect(430,40,290,22), "Score");
		score = GUI.TextField(new Rect(430, 40+22,200,22), score);	
		
		if(GUI.Button(new Rect(width+600,20, 120,40), "Add Score")) {
			waitingData = true;
			startOperationTime = DateTime.Now;
			addingLeadboard = true;

			// An empty field becomes 0; other text goes through Convert.ToInt32, which throws for
			// non-integer text such as "12a" after waitingData has already been set.
			int scoreI = score == String.Empty ? 0 : Convert.ToInt32(score);
			if(userId != String.Empty) {
				// A non-empty field replaces the global GamePlayer.PlayerId before the report; an
				// empty field keeps the current id.
				GamePlayer.PlayerId = userId;
			}
			BackendLeaderboardsBase bl = SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendLeaderboards();
			if(bl != null) {
				bl.ReportScore(lbId, scoreI, 2, new SolnoLioCommandResult(onLeadboardAddScoreRes));
			}
			else {
				// With no backend the result handler runs at once with a failure, so waitingData
				// is cleared in the same click.
				onLeadboardAddScoreRes(false, "No backend");
			}
		}
		
		if(GUI.Button(new Rect(width+600,70, 120,40), "Add Score Offline")) {
			int scoreI = score == String.Empty ? 0 : Convert.ToInt32(score);
			if(userId != String.Empty) {
				GamePlayer.PlayerId = userId;
			}
			// This path does not set waitingData or record a start time, and it gets no result
			// callback.
			SolnoLioLeaderboards.Instance.ReportScore(lbId, scoreI, 2);
		}
		
	}
	
	void onLeadboardAddScoreRes(bool res, String resStr) {
		waitingData = false;
		// Elapsed time from the click to the callback, e.g. a start at 12:00:00.0 and a callback
		// at 12:00:01.5 give 1.5 seconds.
		operationTimeLen = System.DateTime.Now - startOperationTime;

		if(res) {
			resultOp = "Ok";
		}
		else {
			resultOp = String.Format("Error. Desc: {0}", resStr);
		}

	}
	
}
