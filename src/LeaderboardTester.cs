using System;
using UnityEngine;

/// @example LeaderboardTester.cs
/// This file is an example about working with leaderboards.
/// When you scene simulates a yeat multiple triggers from this script.
/// <br/>
/// <b>Further reading:</b><br/>
/// Search the file for the definition of the class LeaderboardTester to know more details about this example.

/// @class LeaderboardTester
/// LeaderboardTester is a dummy class to provide some examples on how to use the LeaderboardManager class in this Unity plugin.
/// In real world you will not create class with this name and features.
/// This class will send test messages to the server so you can test how the client Unity plugin and the Black Lord server are working.
[ExecuteInEditMode]
public class LeaderboardTester : MonoBehaviour {
	
	/// Position of the initial grafical element of the debug GUI.
	public int boxPosX;
	/// Position of the initial grafical element of the debug GUI.
	public int boxPosY;

	private enum Mode {
		ADD_SCORE
	}
	private Mode mode;

	/// Moment when was started the current command.
	private DateTime startOperationTime = new DateTime();
	/// Indicated how long the operation took.
	private TimeSpan operationTimeLen;
	/// Indicates if the command is still waiting for a response from the server.
	private bool waitingData = false;
	private DateTime date;

	/// This variable indicates if we are in the process of 
	/// sending an ADD SCORE request to the server.
	private bool addingLeadboard = false;

	/// This variable indicates if we are in the process of 
	/// sending an Query leadboard request to the server.
	private bool queryingLeadboard = false;

	private string userId = string.Empty;
	private string playerAlias = string.Empty;
	private string lbId = string.Empty;
	private string score = string.Empty;
	private string resultOp = string.Empty;

	// Use this for initialization
	void Start () {
		// Mode has a single value, which is also its default, so the add-score form is always
		// shown.
		mode = Mode.ADD_SCORE;
	}
	
	void OnGUI() {
		// The widgets below are positioned relative to this 800 by 120 group and clipped to it.
		GUI.BeginGroup(new Rect(boxPosX, boxPosY, 800, 120));
		GUI.Box(new Rect(0, 0, 800, 120), string.Empty);

		GUI.Label(new Rect(10, 10, 280, 22), "Leaderboard Type Manager");

		switch(mode) {
		case Mode.ADD_SCORE:
			ShowAddScoreGUI();
			break;
		default:
			break;
		}

		GUI.EndGroup();
		
		if (waitingData) {
			// This is drawn after EndGroup, so it uses screen coordinates and sits along the
			// bottom of the screen.
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
		}
    }

	/// Shows the GUI for an add score request to the server.
	void ShowAddScoreGUI() {
		int posPosMult = 40;
			                        
		GUI.Label(new Rect(10, posPosMult, 120, 22), "User Id");
		userId = GUI.TextField(new Rect(10, posPosMult + 22, 120, 22), userId);
		
		GUI.Label(new Rect(140, posPosMult, 120, 22), "Player Alias");
		playerAlias = GUI.TextField(new Rect(140, posPosMult + 22, 120, 22), playerAlias);
			
		GUI.Label(new Rect(270, posPosMult, 150, 22), "Leaderboard Id");
		lbId = GUI.TextField(new Rect(270, posPosMult + 22, 150, 22), lbId);
			
		GUI.Label(new Rect(450, posPosMult, 290, 22), "Score");
		score = GUI.TextField(new Rect(430, posPosMult + 22, 200, 22), score);

		if (GUI.Button(new Rect(640, posPosMult + 10, 120, 40), "Add Score")) {
			waitingData = true;
			startOperationTime = DateTime.Now;
			addingLeadboard = true;

			// Empty text is sent as score 0. Other non-numeric or out-of-range text makes
			// Convert.ToInt32 throw inside OnGUI.
			int scoreI = score == string.Empty ? 0 : Convert.ToInt32(score);
			LeaderboardManager.Instance.ReportScore(userId, playerAlias, lbId, scoreI, 
							2, new BlackLordRes(onLeadboardAddScoreRes));
		}
	}
	
	/// <summary>
	/// This is the callback passed to ReportScore. It clears waitingData and records the elapsed
	/// time and the result text.
	/// </summary>
	void onLeadboardAddScoreRes(bool res, string resStr) {
		waitingData = false;
		operationTimeLen = DateTime.Now - startOperationTime;
		if (res) {
			resultOp = "Ok";
		}
		else {
			resultOp = string.Format("Error. Desc: {0}", resStr);
		}
	}
}
