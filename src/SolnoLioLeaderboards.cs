using UnityEngine;

public class SolnoLioLeaderboards : MonoBehaviour {

	private const float CHECK_EVERY_SECS = 6.0f;

	public static SolnoLioLeaderboards Instance; // The singleton of Solnolio Leaderboards

	public string[] leaderboardsIds; // ID's of the leaderboards. Specify here the leaderbords corresponding to your game
	/// <summary>
	/// Must match leaderboardsIds in length. Awake only logs a mismatch, and a shorter array throws
	/// when ReportScore indexes it.
	/// </summary>
	public bool[] lowToHighOrder; // For sorting. true=lower values are better.

	SolnoLioCommandResult cmdResult; // Command result to be sent to 
	int sendingScoreLbIdx; // Which score, corresponding to one of the leaderboards, the next pass sends to the backend first
	int sentScoreLbIdx; // Which score, corresponding to one of the leaderboards, is awaiting the backend's answer
	ScoreEntry[] scoreEntries; // Internal array of scores. Each one of the scores corresponds to a leaderboard (identified by its name/id)
	float accumTime; // Accumulation of time to know when check if we should send a score to the backend
	bool checkScoreQueue; // If it's true and the accumulation of time executes the check, then the next score is sent to the backend
	float lastTime; // Real time of the previous update

	void Awake(){
		Instance = this;
		
		if (leaderboardsIds.Length != lowToHighOrder.Length) Debug.LogError("[SolnoLio] Please, specify the sort type of the leaderboards in SolnoLio.GameLeaderboards");
		scoreEntries = new ScoreEntry[leaderboardsIds.Length];
		for (int i=0; i<leaderboardsIds.Length; i++){
			scoreEntries[i] = new ScoreEntry(leaderboardsIds[i]);
		}	
		lastTime = Time.realtimeSinceStartup;
	}
	void Update(){
		float deltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;

		if (SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase() != null)
        if (checkScoreQueue){ // Check for pending scores to send to the backend
            accumTime += deltaTime;
            if (accumTime > CHECK_EVERY_SECS)
            {
                accumTime = 0.0f;
                checkScoreQueue = false;
				if (SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase().IsServiceAvailable()){
					// Resumes from sendingScoreLbIdx and sends one score per pass, in index order.
					// Returning leaves the queue idle until onScoreReportFinish advances the
					// index.
					for (int i=sendingScoreLbIdx;i<scoreEntries.Length;i++){
						if (!scoreEntries[i].submitted){
							sendingScoreLbIdx = i;
							sentScoreLbIdx = i;
							SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendLeaderboards().ReportScore(
								scoreEntries[i].leaderboardName,scoreEntries[i].score,scoreEntries[i].playerLevel,
								new SolnoLioCommandResult(onScoreReportFinish));
							return;
						}
					}
						
					if (cmdResult != null){
						cmdResult(true, string.Empty);
						cmdResult = null;
					}
						
					// Reaching the end tells the waiting caller that every board was tried, then
					// restarts the scan from 0.
					sendingScoreLbIdx = 0;
				}
			}
		}
	}

	// Load the progress saved in "disk". It UNDERSTANDS that the player name is determining the folder on disk
	public void LoadPendingsFromLocal(){
		LoadPendingsFromLocal(GamePlayer.PlayerName);
	}

	public void LoadPendingsFromLocal(string playerName){
        for (int i = 0; i < leaderboardsIds.Length; i++)
        {
			string keyPref = string.Format("user:{0}:lb:{1}", playerName, leaderboardsIds[i]);
			// Stored as "score,level", e.g. "1500,3". Anything that does not split into exactly
			// two parts counts as submitted. Convert.ToInt32 throws on a non-numeric part.
			string value = PlayerPrefs.GetString(keyPref, null);
			if (value != null){
				string[] parts = value.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2){
					scoreEntries[i].score = System.Convert.ToInt32(parts[0]);
					scoreEntries[i].playerLevel = System.Convert.ToInt32(parts[1]);
					scoreEntries[i].submitted = false;
				}else{
					scoreEntries[i].submitted = true;
				}
			}else{
				scoreEntries[i].submitted = true;
			}
        }
	}
	
	// Add a new score to the leaderboard. onSent, when given, is told once the backend took it, or at once when one as
	// good was already sent.
	public void ReportScore(string lbId, int newScore, int playerLevel, SolnoLioCommandResult onSent = null){

		if (!SolnoLioLeaderboardsAndAchievementsBackEnd.IsEnabled() || SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase() == null) return;
		
		int lbIdx = getLeaderboardIdx(lbId);
		
		if (lbIdx != -1){
			// Keeps only a better score. With lowToHighOrder true, 80 replaces 95; otherwise 120
			// replaces 95. The starting -1 (no score yet) lets any score through on a
			// low-to-high board and any non-negative one on a higher-is-better board.
			if (lowToHighOrder[lbIdx] && (newScore < scoreEntries[lbIdx].score || scoreEntries[lbIdx].score == -1) || !lowToHighOrder[lbIdx] && newScore > scoreEntries[lbIdx].score){
				scoreEntries[lbIdx].score = newScore;
				scoreEntries[lbIdx].playerLevel = playerLevel;
				scoreEntries[lbIdx].submitted = false;
				scoreEntries[lbIdx].onSent = onSent;
				// Points the next pass at this board.
				sendingScoreLbIdx = lbIdx;
					if (!SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase().IsServiceAvailable()){
						string keyPref = string.Format("user:{0}:lb:{1}", GamePlayer.PlayerName, leaderboardsIds[sendingScoreLbIdx]);
						string value = string.Format("{0},{1}", scoreEntries[lbIdx].score, scoreEntries[lbIdx].playerLevel);
						// Offline the score is only saved locally. ReportPendingScores reloads it
						// and sends it later.
						PlayerPrefs.SetString(keyPref, value);
						Debug.Log( string.Format("[SolnoLio] Service not available.") );
					}else{
						Debug.Log( string.Format("[SolnoLio] Leaderboards checkScoreQueue.") );
						checkScoreQueue = true;
					}
			}else{
				Debug.Log( string.Format("[SolnoLio] Score is not better than a previous already sent.") );
				if (scoreEntries[lbIdx].submitted && onSent != null) onSent(true, string.Empty);
			}
		}else
			Debug.LogError( string.Format("[SolnoLio] The leaderboard {0} is not part of the game leaderboard list specified in SolnoLio gameObject.", lbId) );
	}
	private int getLeaderboardIdx(string lbId){
		for (int i=0;i<leaderboardsIds.Length;i++)
			if (string.Compare(leaderboardsIds[i],lbId) == 0) 	
				return i;
		return -1;
	}
	
	// Internal - Callback from a score report
	private void onScoreReportFinish(bool finishOk, string error){
		
		if (sentScoreLbIdx < leaderboardsIds.Length){
			string keyPref = string.Format("user:{0}:lb:{1}", GamePlayer.PlayerName, leaderboardsIds[sentScoreLbIdx]);
							
			if (finishOk){
				scoreEntries[sentScoreLbIdx].submitted = true;
				PlayerPrefs.DeleteKey(keyPref);
				if (scoreEntries[sentScoreLbIdx].onSent != null) scoreEntries[sentScoreLbIdx].onSent(true, error);
			}else{
				scoreEntries[sentScoreLbIdx].attempts++;
				// The fifth failure drops the saved score. Earlier failures keep it as
				// "score,level" for a later session.
				if (scoreEntries[sentScoreLbIdx].attempts == 5){ 
					PlayerPrefs.DeleteKey(keyPref);
				}else{
					string value = string.Format("{0},{1}", scoreEntries[sentScoreLbIdx].score, scoreEntries[sentScoreLbIdx].playerLevel);
					PlayerPrefs.SetString(keyPref, value);
				}
			}
		}
		// Advances whether the send worked or not, so a failed board is retried only after the scan
		// restarts from 0. A new score that pointed the next pass at another board meanwhile keeps
		// that board next.
		if (sendingScoreLbIdx == sentScoreLbIdx) sendingScoreLbIdx++;
		checkScoreQueue = true;
	}

	// Report all the pending scores to the backend (ej: return from background)
	public void ReportPendingScores(SolnoLioCommandResult cmdResult){
		this.cmdResult = cmdResult;
		LoadPendingsFromLocal(GamePlayer.PlayerName);
		checkScoreQueue = true;
		// Starts the first pass on the next frame instead of after 6 seconds.
		accumTime = CHECK_EVERY_SECS;
	}

	public void ShowDashboard(){
		SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendLeaderboards().ShowDashboard();
	}
	// Internal score class to save to local when is no internet connection
	private class ScoreEntry{
		public string leaderboardName;		
		public int score;
		public int playerLevel;		
		public bool submitted;
		public int attempts;
		public SolnoLioCommandResult onSent;
		
		public ScoreEntry(string lbName){
			leaderboardName = lbName;
			// Defaults mean nothing is pending: submitted is true and score is -1.
			score = -1;
			playerLevel = 1;
			submitted = true;
			attempts = 0;
		}
	}
}
