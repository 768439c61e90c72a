/*
 * Runs an editor screen for server challenges as a small state machine driven from OnGUI. The list
 * view acts on what BeldeToConfigList.DrawGUI returns, moving to an edit form, a remove
 * confirmation or a batch upload, and returns to the list with a fresh server fetch afterward.
 * Challenges can also be saved to and loaded from a JSON file in the persistent data folder.
 * Server calls go through BeldeToManager with callbacks that update the state. A single
 * notification slot shows either an untimed full-screen modal message or a timed message on the
 * bottom line.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BeldeToMainForm : MonoBehaviour {
	private const int PANEL_WIDTH = 950;
	private const string CHALLENGES_FILE = "BeldeToChallenges.json";
	
	/// <summary>
	/// Set in Awake so other components can reach ShowMessage, ShowError and ClearMessage.
	/// </summary>
	public static BeldeToMainForm Instance;
	public GUISkin gs = null;

	private enum State { SHOW_LIST, SHOW_CHALLENGE, ADD_NEW, REMOVE_SELECTED, ADD_NEW_BATCH };
	
	private State state = State.SHOW_LIST;
	private BeldeToConfigList configList = new BeldeToConfigList();
	private BeldeToChallengeForm challengeEdit = new BeldeToChallengeForm();
	private NotificationMsg notMsg = new NotificationMsg();
	
	// Server Data.
	private System.Collections.Generic.List<BeldeToData> mobDatas = null;
	/// <summary>
	/// Batch-upload cursor: the challenges loaded from file, the index of the next one to send, and
	/// whether a send is still waiting for its callback.
	/// </summary>
	private System.Collections.Generic.List<BeldeToData> newMobDatas = null;
	private int newMobDatasIndex = 0;
	private bool newMobDatasWaitingServer = false;

	public void Start() {
		RefreshFromServer();
	}

	private void Awake() {
		Instance = this;
	}

	private void OnGUI() {
		GUILayout.BeginArea(new Rect((Screen.width >> 1) - (PANEL_WIDTH >> 1), 0, PANEL_WIDTH, Screen.height));
		
		switch (state) {
		case State.SHOW_LIST:			
			#region SHOW_LIST STATE
			if (GUILayout.Button("Refresh from Server", gs.GetStyle("Button"))) {
				RefreshFromServer();
			}
			
			BeldeToStateSwitch drawSwitch = configList.DrawGUI(gs, true);
			
			if (drawSwitch == BeldeToStateSwitch.SHOW_CHALLENGE) {
				challengeEdit.EditChallenge(configList.GetSelectedChallengeId());
				state = State.SHOW_CHALLENGE;
			}
			else if (drawSwitch == BeldeToStateSwitch.ADD_NEW) {
				challengeEdit.NewChallenge();
				state = State.ADD_NEW;
			}
			else if (drawSwitch == BeldeToStateSwitch.ADD_NEW_AFTER_LAST) {
				challengeEdit.NewChallengeAfterLast(configList.GetChallenges(), null);
				state = State.ADD_NEW;
			}
			else if (drawSwitch == BeldeToStateSwitch.ADD_NEW_AFTER_LAST_CLONE_SELECTED) {
				// DrawGUI returns this switch only when exactly one row is checked, so element 0
				// is that row.
				challengeEdit.NewChallengeAfterLast(configList.GetChallenges(), configList.GetSelectedChallenges()[0]);
				state = State.ADD_NEW;
			}
			else if (drawSwitch == BeldeToStateSwitch.REMOVE_SELECTED) {
				state = State.REMOVE_SELECTED;
			}
			else if (drawSwitch == BeldeToStateSwitch.SAVE_SELECTED_TO_FILE) {
				SaveChallengesToFile(configList.GetSelectedChallenges().ToArray());
			}
			else if (drawSwitch == BeldeToStateSwitch.ADD_FROM_FILE && LoadChallengesFromFile(configList.GetChallenges().ToArray())) {
				state = State.ADD_NEW_BATCH;
			}
			
			GUILayout.Label("Test Buttons");
			
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Get Challenge Status", gs.GetStyle("Button"))) {
				// The test buttons send requests with the fixed argument 1 and only log the
				// replies.
				BeldeToManager.GetChallengeStatus(1, new BeldeToGetChallengeStatusRes(onGetChallengeStatusRes));
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Player Update", gs.GetStyle("Button"))) {
				BeldeToManager.PlayerUpdate(1, new BeldeToUpdateChallengeRes(onPlayerUpdateRes));
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Claim Prize", gs.GetStyle("Button"))) {
				BeldeToManager.ClaimPrize(1, new BeldeToClaimPrizeRes(onClaimPrizeRes));
			}
			GUILayout.EndHorizontal();
			#endregion
			break;
		case State.SHOW_CHALLENGE:
			#region SHOW_CHALLENGE STATE
			//
			// Edit form
			//
			if (challengeEdit.DrawGUI(gs) == BeldeToStateSwitch.SHOW_LIST) {
				state = State.SHOW_LIST;
				// Returning from the edit form reloads the list so it reflects any changes.
				RefreshFromServer();
			}
			#endregion
			break;
		case State.ADD_NEW:
			#region ADD_NEW STATE
			//
			// Edit form
			//
			if (challengeEdit.DrawGUI(gs) == BeldeToStateSwitch.SHOW_LIST) {
				state = State.SHOW_LIST;
				RefreshFromServer();
			}
			#endregion
			break;

		case State.ADD_NEW_BATCH:
			AddNewBatch();
			break;
			
		case State.REMOVE_SELECTED: 
			#region REMOVE_SELECTED STATE
			if (GUILayout.Button("Refresh from Server", gs.GetStyle("Button"))) {
				RefreshFromServer();
			}
			
			// The list is redrawn so checks can still change before confirming; its returned
			// switch is not acted on in this state.
			drawSwitch = configList.DrawGUI(gs, true);
			
			GUILayout.BeginHorizontal(GUILayout.Width(PANEL_WIDTH));
			if (GUILayout.Button("Confirm Remove Selected", gs.GetStyle("Button"))) {
				System.Collections.Generic.List<int> challengeIds = configList.GetSelectedChallengeIds();

				if (challengeIds.Count > 0) {
					ShowMessage("Removing Challenges...");
					BeldeToManager.RemoveChallanges(challengeIds, new BlackLordRes(onRemoveChallengesEnd));
				}

				// The view goes back to the list at once; onRemoveChallengesEnd clears the notice
				// and refreshes when the server replies.
				state = State.SHOW_LIST;
			}
			
			if (GUILayout.Button("Cancel Remove Selected", gs.GetStyle("Button"))) {
				state = State.SHOW_LIST;
			}
			GUILayout.EndHorizontal();
			#endregion
			break;					
		}
		
		GUILayout.EndArea();
		
		//
		// Notification.
		//
		ShowMessage();
	}
	
	private void ShowMessage() {
		if (notMsg.showMsg) {
			notMsg.accumTime += Time.deltaTime;
			if (notMsg.msgTime == 0.0f || notMsg.accumTime < notMsg.msgTime) {
				// Untimed messages are drawn as a modal window covering the whole screen, because
				// w and h equal the screen size and both offsets come out as 0. This blocks input
				// to the panel while a message such as "Updating..." is waiting.
				if (notMsg.msgTime == 0.0f) {
					int w = Screen.width;
					int h = Screen.height;
					Rect r = new Rect((Screen.width - w) >> 1, (Screen.height - h) >> 1, w, h);
					GUI.ModalWindow(0, r, MessageWindow, "Message");
				}
				else {
					// Timed messages use the stored color on a bottom strip, and the color is
					// reset to white afterward so later GUI is not tinted.
					GUI.color = notMsg.color;
					GUILayout.BeginArea(new Rect(0, Screen.height - 32, Screen.width, Screen.height));
					GUILayout.Label(notMsg.msg, gs.GetStyle("NotificationLabel"));
					GUILayout.EndArea();
					GUI.color = Color.white;
				}
			}
			
			if (notMsg.msgTime > 0.0f && notMsg.accumTime > notMsg.msgTime) {
				notMsg.showMsg = false;
			}
		}
	}
	
	private void MessageWindow(int windowId) {
		GUI.color = notMsg.color;
		GUI.Label(new Rect(0, (Screen.height >> 1) - 16, Screen.width, 32), notMsg.msg, gs.GetStyle("NotificationLabel"));
		GUI.color = Color.white;
	}

	private void RefreshFromServer() {
		ShowMessage("Updating...");
		BeldeToManager.GetChallengeList(BeldeToLanguage.DEFAULT, true, true, true, new BeldeToGetChallengeListRes(onGetChallengeListEnd));
	}
	
	private void onPlayerUpdateRes(bool res, bool deviceWonChallengeFirstTime) {
		Debug.Log(string.Format("onUpdateChallengeId. res: {0} deviceWonChallengeFirstTime: {1}", res, deviceWonChallengeFirstTime));
	}
	
	private void onGetChallengeListEnd(bool res, System.Collections.Generic.List<BeldeToData> beldeToDatas) {
		if (res) {
			mobDatas = beldeToDatas;
		}
		else {
			mobDatas = null;
		}

		// A failed fetch passes null, which SetChallenges ignores, so the rows shown before stay.
		configList.SetChallenges(mobDatas);
		ClearMessage();
	}
	
	private void onRemoveChallengesEnd(bool res, string str) {
		Debug.Log("ClearMessage");
		ClearMessage();
		// The list is fetched again whatever the removal result was.
		RefreshFromServer();
	}
	
	private void onGetChallengeStatusRes(bool res, BeldeToStatus mobStatus) {
		Debug.Log(string.Format("onGetChallengeStatusRes. res: {0} mobData: {1}", res, mobStatus));
	}
		
	public void ShowMessage(string msg) {
		notMsg.showMsg = true;
		notMsg.msg = msg;
		notMsg.msgTime = 0.0f;
		notMsg.color = Color.white;
	}
	
	public void ShowMessage(string msg, float time) {
		notMsg.showMsg = true;
		notMsg.msg = msg;
		notMsg.msgTime = time;
		notMsg.accumTime = 0;
		notMsg.color = Color.white;
	}
	
	public void ShowError(string msg, float time) {
		notMsg.showMsg = true;
		notMsg.msg = msg;
		notMsg.msgTime = time;
		notMsg.accumTime = 0;
		notMsg.color = Color.red;
	}
	
	public void ClearMessage() {
		notMsg.showMsg = false;
	}
	
	private void onClaimPrizeRes(bool res, BeldeToClaimPrize claimPrizeData) {
		Debug.Log(string.Format("onClaimPrizeRes. res: {0} challengeIsValid: {1} challengeIsFinished: {2} canClaimPrize: {3}", res, claimPrizeData != null && claimPrizeData.ChallengeIsValid, claimPrizeData != null && claimPrizeData.ChallengeIsFinished, claimPrizeData != null && claimPrizeData.CanClaimPrize));
	}

	private void SaveChallengesToFile(BeldeToData[] challengesToSave) {
		Hashtable ht = new Hashtable();

		foreach(BeldeToData mob in challengesToSave) {
			// Entries are keyed by ChallengeId, so two challenges with the same id leave only the
			// later one; the file is overwritten on each save.
			ht[mob.ChallengeId.ToString()] = mob.Serialize();
		}

		string ser = MiniJSON.jsonEncode(ht);
		System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, CHALLENGES_FILE), ser);
	}

	private bool LoadChallengesFromFile(BeldeToData[] existingMobs) {
		string path = System.IO.Path.Combine(Application.persistentDataPath, CHALLENGES_FILE);
		string ser = System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;

		System.Collections.Generic.List<BeldeToData> serDatas = new System.Collections.Generic.List<BeldeToData>();
		if (!string.IsNullOrEmpty(ser)) {
			object jObj = MiniJSON.jsonDecode(ser);
			// Only a top-level JSON object is read, and only its object-valued entries become
			// challenges; the keys themselves are not used.
			if (jObj is Hashtable) {
				foreach(DictionaryEntry de in ((Hashtable)jObj)) {
					if (de.Value is Hashtable) {
						BeldeToData mobData = new BeldeToData((Hashtable)de.Value);
						serDatas.Add(mobData);
					}
				}
			}
		}

		// Any id already on the list rejects the whole file. With existing ids 4 and 5 and a file
		// holding 5 and 6, nothing is added and the error reads "Duplicated Challenge Ids: 5, "
		// for ten seconds.
		if (serDatas.Count > 0) {
			System.Collections.Generic.List<int> invalidIds = new System.Collections.Generic.List<int>();

			foreach(BeldeToData mob in serDatas) {
				foreach(BeldeToData exMob in existingMobs) {
					if (exMob.ChallengeId == mob.ChallengeId) {
						invalidIds.Add(mob.ChallengeId);
						break;
					}
				}
			}

			if (invalidIds.Count == 0) {
				newMobDatas = serDatas;
				newMobDatasIndex = 0;
				newMobDatasWaitingServer = false;
				return true;
			}
			else {
				string strInvalid = string.Empty;
				foreach(int idInvalid in invalidIds) {
					strInvalid += (idInvalid + ", ");
				}
				ShowError("Duplicated Challenge Ids: " + strInvalid, 10.0f);
			}
		}

		return false;
	}

	private void AddNewBatch() {
		// Called on every OnGUI pass in the batch state. Rewriting the untimed message keeps the
		// modal progress text current, for example "Adding to server (1/3)" after the first of
		// three succeeds.
		ShowMessage(string.Format("{0}{1}", "Adding to server (", newMobDatasIndex + "/" + newMobDatas.Count + ")"));

		// Sending only on the Repaint event, and only when no reply is pending, keeps one request
		// in flight and starts at most one new send per frame.
		if (!newMobDatasWaitingServer && Event.current.type == EventType.Repaint) {
			if (newMobDatasIndex < newMobDatas.Count) {
				newMobDatasWaitingServer = true;
				// The progress count is zeroed before upload, whatever the file held.
				newMobDatas[newMobDatasIndex].QualifCurrent = 0;
				BeldeToManager.Add(newMobDatas[newMobDatasIndex], new BlackLordRes(OnAddToServerBatchEnd));
			}
			else {
				// Past the last item the batch ends and the list is reloaded to show the added
				// challenges.
				ClearMessage();
				state = State.SHOW_LIST;
				RefreshFromServer();
			}
		}
	}

	private void OnAddToServerBatchEnd(bool res, string str) {
		newMobDatasWaitingServer = false;
		if (res) {
			newMobDatasIndex++;
		}
		else {
			// A failed add stops the batch at that item. Items already sent are not undone, the
			// list is reloaded, and a red error shows for ten seconds.
			state = State.SHOW_LIST;
			RefreshFromServer();
			newMobDatas = null;
			ShowError("Error adding challenge", 10.0f);
		}
	}

	private class NotificationMsg
	{
		public bool showMsg = false;
		public float msgTime;
		public float accumTime;
		public string msg = string.Empty;
		public Color color = Color.white;
	};
	
};
