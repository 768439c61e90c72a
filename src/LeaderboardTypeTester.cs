using System;
using System.Collections.Generic;
using UnityEngine;

/// @example LeaderboardTypeTester.cs
/// This file is an example about working with leaderboard types.
/// When you scene simulates a yeat multiple triggers from this script.
/// <br/>
/// <b>Further reading:</b><br/>
/// Search the file for the definition of the class LeaderboardTypeTester to know more details about this example.

/// @class LeaderboardTypeTester
/// LeaderboardTypeTester is a dummy class to provide some examples on how to use the LeaderboardTypeManager class in this Unity plugin.
/// In real world you will not create class with this name and features.
/// This class will send test messages to the server so you can test how the client Unity plugin and the Black Lord server are working.
[ExecuteInEditMode]
public class LeaderboardTypeTester : MonoBehaviour {
	
	/// Position of the initial grafical element of the debug GUI.
	public int boxPosX;
	/// Position of the initial grafical element of the debug GUI.
	public int boxPosY;

	private enum Mode {
		START,
		ADD,
		REMOVE,
		LIST
	}

	private Mode mode;

	/// Moment when was started the current command.
	private DateTime startOperationTime = new DateTime();
	/// Indicates if the command is still waiting for a response from the server.
	private bool waitingData = false;
	/// Indicates if the new leaderboard type sorts its scores from low to high.
	private bool lowToHigh = false;
	/// This variable indicates if we are in the process of 
	/// sending an ADD leadboard type request to the server.
	private bool addingLeadboard = false;
	/// This variable indicates if we are in the process of 
	/// sending an Query leadboard request to the server.
	private bool queryingLeadboard = false;
	// List of leaderboard types for LIST
	private List<LeaderboardType> lbts;

	private string id = string.Empty;
	/// <summary>
	/// Inside this class, this field hides the name property inherited from UnityEngine.Object.
	/// </summary>
	private string name = string.Empty;
	private string minScore = string.Empty;
	private string maxScore = string.Empty;
	private string resultOp = string.Empty;

	// Use this for initialization
	void Start () {
		mode = Mode.START;
	}
	
	void OnGUI() {
		// Everything drawn below is relative to this 800 by 600 group and clipped to it.
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, 800, 600));
		GUI.Box(new Rect(0, 0, 800, 600), string.Empty);
		
		GUI.Label(new Rect(10, 10, 280, 22), "Leaderboard Type Manager");

		switch(mode) {
		case Mode.START:
			ShowStartGUI();
			break;
		case Mode.ADD:
			ShowAddGUI();
			break;
		case Mode.REMOVE:
			break;
		case Mode.LIST:
			ShowListGUI();
			break;
		default:
			break;
		}

		GUI.EndGroup();
		
		if (waitingData) {
			// This is drawn after EndGroup, so it is placed in screen coordinates at the bottom of
			// the screen.
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
    }

	/// Shows the GUI for starting the leaderboard type commands.
	void ShowStartGUI() {
		if (GUI.Button(new Rect(10, 40, 190, 40), "Add Leaderboard")) {
			mode = Mode.ADD;
		}
		
		// This sends the request and switches to LIST with queryingLeadboard already set, so the
		// table shows at once instead of the fetch button.
		if (GUI.Button(new Rect(205, 40, 190, 40), "List Leaderboards")) {
			waitingData = true;
			// Saving of the start time of the command
			startOperationTime = DateTime.Now;
			LeaderboardTypeManager.Instance.List(new BlackLordLeaderboardTypeListRes(onLeadboardTypeListRes));
			queryingLeadboard = true;
			mode = Mode.LIST;
		}
	}

	/// Shows the GUI for an add leaderboard type request to the server.
	void ShowAddGUI() {
		int posPosMult = 40;
		
		GUI.Label(new Rect(10, posPosMult, 290, 22), "Id");
		posPosMult += 22;
		id = GUI.TextField(new Rect(10, posPosMult, 290, 22), id);
		GUI.Label(new Rect(320, posPosMult, 290, 22), "Id of the leaderboard (String)");
		posPosMult += 30;

		GUI.Label(new Rect(10, posPosMult, 290, 22), "Name");
		posPosMult += 22;
		name = GUI.TextField(new Rect(10, posPosMult, 290, 22), name);
		GUI.Label(new Rect(320, posPosMult, 290, 22), "Friendly name (String)");
		posPosMult += 30;
		lowToHigh = GUI.Toggle (new Rect (10, posPosMult, 100, 22), lowToHigh, "Low To High");
		GUI.Label(new Rect(320, posPosMult, 290, 22), "Leaderboard sort");
		posPosMult += 30;
		
		GUI.Label(new Rect(10, posPosMult, 290, 22), "Min Score");
		posPosMult += 22;
		minScore = GUI.TextField(new Rect(10, posPosMult, 290, 22), minScore);
		GUI.Label(new Rect(320, posPosMult, 290, 22), "Empty or -1 means no filter.");
		posPosMult += 30;

		GUI.Label(new Rect(10, posPosMult, 290, 22), "Max Score (-1 no filter)");
		posPosMult += 22;
		maxScore = GUI.TextField(new Rect(10, posPosMult, 290, 22), maxScore);
		GUI.Label(new Rect(320, posPosMult, 290, 22), "Empty or -1 means no filter.");
		posPosMult += 30;
			
		// addingLeadboard switches the form to its result view; the result appears only after
		// waitingData clears.
		if (!addingLeadboard) {
			if (GUI.Button(new Rect(10, posPosMult, 285, 40), "Save")) {
				// Empty bounds are sent as int.MinValue and int.MaxValue. Because of
				// short-circuiting, TryParse runs only on non-empty text. If either value fails to
				// parse, nothing is sent and no message is shown.
				int minScoreI = int.MinValue;
				int maxScoreI = int.MaxValue;
				if ((minScore == string.Empty || int.TryParse(minScore, out minScoreI)) &&
				    (maxScore == string.Empty || int.TryParse(maxScore, out maxScoreI))) {
					waitingData = true;
					// Saving of the start time of the command
					startOperationTime = DateTime.Now;
					addingLeadboard = true;
					LeaderboardTypeManager.Instance.Add(id, name, lowToHigh, minScoreI, maxScoreI, new BlackLordRes(onLeadboardTypeAddRes));
				}
			}
			if (GUI.Button(new Rect(305, posPosMult, 285, 40), "Cancel")) {
				mode = Mode.START;
			}
		}
		else {
			if (!waitingData) {
				GUI.Label(new Rect(10, posPosMult, 590, 22), string.Format("Result: {0}", resultOp));
				posPosMult += 22;
				if (GUI.Button(new Rect(10, posPosMult, 580, 40), "Close")) {
					// The typed fields keep their values for the next visit to the form.
					addingLeadboard = false;
					mode = Mode.START;
				}
			}
		}
	}

	/// Shows the GUI for an list leadboard request to the server.
	void ShowListGUI() {
		int posPosMult = 40;
		if (!queryingLeadboard) {
			if (GUI.Button(new Rect(10, posPosMult, 580, 40), "Get All Leaderboards Defs")) {
				waitingData = true;
				// Saving of the start time of the command
				startOperationTime = DateTime.Now;
				LeaderboardTypeManager.Instance.List(new BlackLordLeaderboardTypeListRes(onLeadboardTypeListRes));
				queryingLeadboard = true;
			}
		}
		else {
			GUI.Label(new Rect(10, posPosMult, 120, 22), "Id");
			GUI.Label(new Rect(130, posPosMult, 120, 22), "Name");
			GUI.Label(new Rect(260, posPosMult, 40, 22), "LtH");
			GUI.Label(new Rect(360, posPosMult, 70, 22), "Min Score");
			GUI.Label(new Rect(440, posPosMult, 70, 22), "Max Score");
			GUI.Label(new Rect(520, posPosMult, 100, 22), "Score Prefix");
			GUI.Label(new Rect(630, posPosMult, 100, 22), "Score Sufix");
			posPosMult += 22;
			// lbts stays null until the first successful reply, and until then only the header row
			// is drawn.
			if (lbts != null) {
				for(int n = 0; n < lbts.Count; n ++) {
					LeaderboardType lbt = lbts[n];
					GUI.Label(new Rect(10, posPosMult, 120, 22), lbt.id);
					GUI.Label(new Rect(130, posPosMult, 120, 22), lbt.name);
					GUI.Label(new Rect(260, posPosMult, 40, 22), lbt.lowToHigh.ToString());
					GUI.Label(new Rect(360, posPosMult, 70, 22), lbt.minScore.ToString());
					GUI.Label(new Rect(440, posPosMult, 70, 22), lbt.maxScore.ToString());
					GUI.Label(new Rect(520, posPosMult, 100, 22), lbt.scorePrefix);
					GUI.Label(new Rect(630, posPosMult, 100, 22), lbt.scoreSufix);
					// Rows are 22 px tall starting at y 62. With the 40 px Close button inside the
					// 600 px group, at most 22 rows fit, since (600 - 62 - 40) / 22 ≈ 22.6. Any
					// further rows and the Close button are clipped.
					posPosMult += 22;
				}
			}
			if (GUI.Button(new Rect(10, posPosMult, 580, 40), "Close")) {
				queryingLeadboard = false;
				mode = Mode.START;			
			}
		}
	}
	
	void onLeadboardTypeAddRes(bool res, string resStr) {
		waitingData = false;
		if (res) {
			resultOp = "Ok";
		}
		else {
			resultOp = string.Format("Error. Desc: {0}", resStr);
		}
	}
	
	void onLeadboardTypeListRes(bool res, List<LeaderboardType> lbt) {
		waitingData = false;
		if (res) {
			lbts = lbt;
			resultOp = "Ok";
		}
		else {
			// On failure lbts is left unchanged, so the table still shows the last successful
			// list.
			resultOp = string.Format("Error.");
		}
	}
}
