/*
 * A test button that queues eight LeaderboardManager requests in one frame. The first starts at
 * once because the manager is idle, and the rest wait in its queue and run in order. Each callback
 * only logs its result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LeaderboardQueueCommands : MonoBehaviour {
	public int boxPosX = 0;
	public int boxPosY = 600;
	private bool waitingData = false;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI() {
		if (GUILayout.Button("Send Commands")) {
			// Queue some random commands.
			LeaderboardManager.Instance.GetScoresFriends("score", LeaderboardTime.ALL_TIME, "pepe", new string[] { "juan", "pedro"}, new BlackLordGetScoresRes(onGetScoresFriends));
			LeaderboardManager.Instance.GetScoreById("pepe", "score", new BlackLordGetScoreByIdRes(onGetScoreByIdRes));
			// Its cache key is built from lbId, start, length and time scope, so pressing again
			// within 20 seconds answers from the cache without a server call.
			LeaderboardManager.Instance.GetScores("score", 0, 10, LeaderboardTime.ALL_TIME, new BlackLordGetScoresRes(onGetScoresRes));
			LeaderboardManager.Instance.GetScoreById("pepe", "score", new BlackLordGetScoreByIdRes(onGetScoreByIdRes));
			// The first time-left request goes to the server because no answer is stored yet. The
			// two later ones reuse the stored value while it is under an hour old. If the first
			// one fails, nothing is stored and they query again.
			LeaderboardManager.Instance.GetTimeLeftToReset(new BlackLordGetTimeLeftToResetRes(onGetTimeLeftToResetRes));
			LeaderboardManager.Instance.GetScoreById("pepe", "score", new BlackLordGetScoreByIdRes(onGetScoreByIdRes));
			LeaderboardManager.Instance.GetTimeLeftToReset(new BlackLordGetTimeLeftToResetRes(onGetTimeLeftToResetRes));
			LeaderboardManager.Instance.GetTimeLeftToReset(new BlackLordGetTimeLeftToResetRes(onGetTimeLeftToResetRes));
		}
	
		if (waitingData) {
			GUI.Box(new Rect(0, Screen.height - 32, Screen.width,
				            22), "Waiting...");
		}
	}
	
	private void onGetScoresFriends(bool res, List<GameLeaderboard> lbs) {
		Debug.Log(string.Format("onGetScoresFriends. res: {0} lbs: {1}", res, lbs));
	}
	private void onGetScoreByIdRes(bool res, int score) {
		Debug.Log(string.Format("onGetScoreByIdRes. res: {0} score: {1}", res, score));
	}
	private void onGetScoresRes(bool res, List<GameLeaderboard> lbs) {
		Debug.Log(string.Format("onGetScoresRes. res: {0} lbs: {1}", res, lbs));
	}
	private void onGetTimeLeftToResetRes(bool res, TimeSpan ts) {
		Debug.Log(string.Format("onGetTimeLeftToResetRes. res: {0} ts: {1}", res, ts));
	}
}
