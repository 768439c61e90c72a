/*
 * A test panel for LeaderboardManager where the user types a leaderboard id, start position and
 * page length, and Get Scores queues a daily-scope request: a plain page, or a friends list with
 * fixed ids when the toggle is on. The manager answers through onLeadboardGetScoresRes, which
 * stores the rows in lbs for later OnGUI passes to draw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LeaderboardGetTester : MonoBehaviour {
	public int boxPosX = 0;
	/// <summary>
	/// Top-left corner of the 800 by 500 panel in screen pixels; controls inside the group are
	/// placed relative to it.
	/// </summary>
	public int boxPosY = 600;
	
	enum Mode {
		GET_SCORES,
	}
	
	private Mode mode;
	private bool waitingData = false;
	
	private string lbId = string.Empty;
	private string startPos = string.Empty;
	private string pageLen = string.Empty;
	
	private bool friends = false;
	
	private string resultOp = string.Empty;
	private DateTime startOperationTime;
	private TimeSpan operationTimeLen;
	
	private bool addingLeadboard = false;
	private bool queryingLeadboard = false;
	
	private List<GameLeaderboard> lbs;

	// Use this for initialization
	void Start () {
		mode = Mode.GET_SCORES;
		lbs = null;

	}
	
	void OnGUI() {
		// The group is 500 pixels high, matching the box, so the result rows are not clipped.
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, 800, 500));
		
		GUI.Box(new Rect(0, 0, 800, 500), string.Empty);
		
		GUI.Label(new Rect(10, 10, 280, 22), "Leaderboard Manager");
		
		switch (mode) {
		case Mode.GET_SCORES:
			ShowGetScoresGUI();
			break;
		}
		
		// Just test
		if (GUILayout.Button("Get Score By Id")) {
			LeaderboardManager.Instance.GetScoreById("100000000000001", "score", new BlackLordGetScoreByIdRes(onGetScoreByIdRes));
		}
		
		GUI.EndGroup();
		
		// This is drawn after EndGroup, so it uses screen coordinates and sits along the bottom of
		// the screen rather than inside the panel.
		if (waitingData) {
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width,
				            22), "Waiting...");
		}
	}
	
	private void onGetScoreByIdRes(bool res, int score) {
		Debug.Log(string.Format("GetScoreById res: {0} score: {1}", res, score));
	}
	
	private void onLeadboardGetScoresRes(bool res, List<GameLeaderboard> lbs) {
		waitingData = false;
		// This is measured from the Get Scores press. On a cache hit (same id, start, length and
		// scope within 20 seconds) the manager calls back before the press handler returns, so it
		// is near zero.
		operationTimeLen = DateTime.Now - startOperationTime;
		if (res) {
			resultOp = "Ok";
			// Plain pages arrive ranked from the requested start, so start 20 gives ranks 20, 21
			// and so on. Friends lists are ranked from 0 after sorting.
			this.lbs = lbs;
		}
		else {
			resultOp = string.Format("Error.", (int)operationTimeLen.TotalSeconds, operationTimeLen.Milliseconds);
		}
	}	
	
	private void ShowGetScoresGUI() {
		int posY = 40;
		friends = GUI.Toggle(new Rect(640, 20, 200, 22), friends, "Friends");
		GUI.Label(new Rect(10, posY, 200, 22), "Leaderboard Id");
		lbId = GUI.TextField(new Rect(10, posY + 22, 200, 22), lbId);
		GUI.Label(new Rect(220, posY, 200, 22), "Start Pos");
		startPos = GUI.TextField(new Rect(220, posY + 22, 200, 22), startPos);
		GUI.Label(new Rect(430, posY, 200, 22), "Page Len");
		pageLen = GUI.TextField(new Rect(430, posY + 22, 200, 22), pageLen);
		
		posY += 50;
		GUI.Label(new Rect(10, posY, 290, 22), "Pos");
		GUI.Label(new Rect(60, posY, 290, 22), "Leaderboard Id");
		GUI.Label(new Rect(200, posY, 290, 22), "Player Id");
		GUI.Label(new Rect(400, posY, 290, 22), "Score");
		GUI.Label(new Rect(460, posY, 290, 22), "Date");
		GUI.Label(new Rect(540, posY, 290, 22), "IsFriend");
		posY += 22;
		
		// lbs stays null until the first successful answer, so only the header row shows before
		// then.
		if (lbs != null) {
		for (int i = 0; i < lbs.Count; ++i) {
			GUI.Label(new Rect(10, posY, 290, 22), lbs[i].rank.ToString());
			GUI.Label(new Rect(60, posY, 290, 22), lbId);
			GUI.Label(new Rect(200, posY, 290, 22), lbs[i].playerId);
			GUI.Label(new Rect(400, posY, 290, 22), lbs[i].score.ToString());
			GUI.Label(new Rect(460, posY, 290, 22), lbs[i].date.ToString());
			GUI.Label(new Rect(540, posY, 290, 22), "false");
			posY += 22;
		}
		}
		
		if (GUI.Button(new Rect(640, 50, 120, 40), "Get Scores")) {
			waitingData = true;
			startOperationTime = System.DateTime.Now;
			addingLeadboard = true;
			// Empty fields fall back to start 0 and 10 rows before Convert.ToInt32 parses them.
			if (startPos == string.Empty) {
				startPos = "0";
			}
			if (pageLen == string.Empty) {
				pageLen = "10";
			}
			if (!friends) {
				LeaderboardManager.Instance.GetScores(lbId, Convert.ToInt32(startPos), Convert.ToInt32(pageLen), LeaderboardTime.DAY, 
					new BlackLordGetScoresRes(onLeadboardGetScoresRes));
			}
			else {
				LeaderboardManager.Instance.GetScoresFriends(lbId, LeaderboardTime.DAY, "700000001",
					new string[]{"1100000001", "1500000001", "100000000000001", "700000002"},
						new BlackLordGetScoresRes(onLeadboardGetScoresRes));
			}
		}
	}
}
