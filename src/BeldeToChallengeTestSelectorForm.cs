/*
 * Lists challenges fetched from the server and, when a row's "..." button is pressed, hands that
 * challenge to testMobsBehavior as an open challenge, destroys the configured objects and loads
 * the next level. Start and the Refresh button both call RefreshFromServer, which shows an untimed
 * "Updating..." notice until OnGetChallengeListEnd passes the result to configList and clears the
 * notice. BeldeToConfigList.DrawGUI draws the list without checkboxes, and its return value is
 * what triggers the selection.
 */
using System;
using UnityEngine;

public class BeldeToChallengeTestSelectorForm : MonoBehaviour {
	private const int PANEL_WIDTH = 950;
	public TestMobsBehaviour testMobsBehavior;
	public GameObject[] gameObjectsToDestroyAfterSelection;
	public string levelToLoadAfterSelection = "Startup";
	public GUISkin gs = null;
	private BeldeToConfigList configList = new BeldeToConfigList();
	private NotificationMsg notMsg = new NotificationMsg();
	// Server Data.
	private System.Collections.Generic.List<BeldeToData> mobDatas = null;
	
	public void Start() {
		RefreshFromServer();
	}
	
	public void OnGUI() {
		// Centers the 950-wide panel: on a 1920-wide screen the left edge is 960 - 475 = 485.
		GUILayout.BeginArea(new Rect((Screen.width >> 1) - (PANEL_WIDTH >> 1), 0, PANEL_WIDTH, Screen.height));
		
		if (GUILayout.Button("Refresh from Server", gs.GetStyle("Button"))) {
			RefreshFromServer();
		}
		
		BeldeToStateSwitch drawSwitch = configList.DrawGUI(gs, false);
		if (drawSwitch == BeldeToStateSwitch.SHOW_CHALLENGE) {
			testMobsBehavior.testMobData = configList.GetSelectedChallenge();
			// The chosen challenge is marked open, with its start set to the current UTC time,
			// before the level change.
			testMobsBehavior.testMobData.State = BeldeToChallengeState.OPEN;
			testMobsBehavior.testMobData.StartDate = DateUtil.ConvertToInt32(System.DateTime.UtcNow);

			foreach(GameObject go in gameObjectsToDestroyAfterSelection)
			{
				Destroy(go);
			}
			Application.LoadLevel(levelToLoadAfterSelection);
		}

		GUILayout.EndArea();
		
		if (notMsg.showMsg) {
			notMsg.accumTime += Time.deltaTime;
			// A msgTime of 0 keeps the notice up until ClearMessage; a positive msgTime hides it
			// once accumTime passes that many seconds.
			if (notMsg.msgTime == 0.0f || notMsg.accumTime < notMsg.msgTime) {
				GUILayout.BeginArea(new Rect(0, Screen.height - 32, Screen.width, Screen.height));
				GUILayout.Label(notMsg.msg, gs.GetStyle("NotificationLabel"));
				GUILayout.EndArea();
			}

			if (notMsg.msgTime > 0.0f && notMsg.accumTime > notMsg.msgTime) {
				notMsg.showMsg = false;
			}
		}
	}

	private void RefreshFromServer() {
		ShowMessage("Updating...");
		BeldeToManager.GetChallengeList(BeldeToLanguage.DEFAULT, true, true, true, new BeldeToGetChallengeListRes(OnGetChallengeListEnd));
	}

	private void OnGetChallengeListEnd(bool res, System.Collections.Generic.List<BeldeToData> beldeToDatas) {
		if (res) {
			mobDatas = beldeToDatas;
		}
		else {
			// On failure null is passed on, and SetChallenges ignores null, so the rows shown
			// before stay in the list.
			mobDatas = null;
		}
		
		configList.SetChallenges(mobDatas);
		ClearMessage();
	}

	private void ShowMessage(string msg) {
		notMsg.showMsg = true;
		notMsg.msg = msg;
		notMsg.msgTime = 0.0f;
	}
	
	private void ShowMessage(string msg, float time) {
		notMsg.showMsg = true;
		notMsg.msg = msg;
		notMsg.msgTime = time;
		notMsg.accumTime = 0;
	}

	private void ClearMessage() {
		notMsg.showMsg = false;
	}

	private class NotificationMsg
	{
		public bool showMsg = false;
		public float msgTime;
		public float accumTime;
		public string msg = string.Empty;
	};

};
