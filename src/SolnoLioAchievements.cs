using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one GameAchievement per entry in achievementsIds. Completed but unsubmitted achievements
/// are sent one at a time, polled from Update.
/// </summary>
public class SolnoLioAchievements : MonoBehaviour {
	
	private const float CHECK_EVERY_SECS = 2.0f;
	private const int MAX_ATTEMPS = 5;

	public static SolnoLioAchievements Instance; // The singleton of Solnolio Achievements

	public string[] achievementsIds; // ID's of the achievements. Specify here the achievements corresponding to your game

	protected Dictionary<string, GameAchievement> achList; // The internal list. It's initialized in Awake
	
	SolnoLioCommandResult cmdResult; // Command result to be sent to finish a command to the backend (see result format in SolnoLioCommandResult.cs) 
	SolnoLioCommandResult cmdLoadAchsResult; // A delegate used to tell the result of an achieviement loading process  
	
	float accumTime; // Accumulation of time

	bool checkAchQueue; // If true, the backend service will try to send the pending achievements to the backend, one by one  
	
	GameAchievement sendingAch; // Current achievement in the process of being sent to the backend

	float lastTime; // Real time of the previous update
	
	void Awake(){
		Instance = this;

		achList = new Dictionary<string, GameAchievement>();
		// A duplicate id in achievementsIds makes Dictionary.Add throw here.
		for (int i = 0; i < achievementsIds.Length; i++)
            achList.Add(achievementsIds[i], new GameAchievement(achievementsIds[i]));
		lastTime = Time.realtimeSinceStartup;
	}
	void Update(){
		// Real time keeps the send interval running even when Time.timeScale is zero.
		float deltaTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;

		if (SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase() != null)
        if (checkAchQueue){ // Check if we have pending achievements to send to the backend
            accumTime += deltaTime;
            if (accumTime > CHECK_EVERY_SECS){
                accumTime=0.0f;
                // Cleared before sending and set again only by a successful report, so at most one
                // unlock is in flight. After a failed send the queue stays idle until the next
                // unlock or load re-arms it.
                checkAchQueue = false; // Current request sent. we wait to be finished
                if (SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase().IsServiceAvailable()){ 
                    Debug.Log("[SolnoLio] Will check for pending achievements to send to the backend...");
                    foreach (KeyValuePair<string,GameAchievement> entry in achList)
                    {
                        GameAchievement ach = entry.Value;
                        // Skips achievements that have already failed MAX_ATTEMPS (5) times.
                        if (ach.completed && !ach.submitted && ach.attempt<MAX_ATTEMPS){ // Not yet submitted ? Send it to the backend
                            sendingAch = ach;
                            SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendAchievements().UnlockAchievement(ach.identifier, new SolnoLioCommandResult(onAchReportedInternal));
                            break;
                        }
                    }
                    // The waiting caller is told success as soon as a send starts, not when the
                    // backend answers. Nulling it stops a second call.
                    if (cmdResult != null){
                        cmdResult(true, string.Empty);
                        cmdResult = null;
                    }
                    Debug.Log("[SolnoLio] Send of pending achievements finished");
                }
            }
		}
			
	}
	
	// Load the progress saved in "disk". It UNDERSTANDS that the player name is determining the folder on disk
	public void LoadPendingsFromLocal(){
		LoadPendingsFromLocal(GamePlayer.PlayerName);
	}

	public void LoadPendingsFromLocal(string playerName){
		for (int i=0;i<achievementsIds.Length;i++){
			GameAchievement ach = GetAchievementByIdx(i);
			if (ach != null){
				// Key is user:{player}:ach:{id}, e.g. user:P1:ach:A1. A stored 0 or a missing key
				// both read as not submitted.
				string keyPref = string.Format("user:{0}:ach:{1}", GamePlayer.PlayerName, ach.identifier);
				ach.submitted = PlayerPrefs.GetInt(keyPref, 0) == 1;
			}
		}
	}
	
	// Returns and Achievement by its ID (which is its name)
	public GameAchievement GetAchievementById(string id){
		if (achList != null && achList.ContainsKey(id)){
			return achList[id];
		}
		return null;
	}
	// Returns and Achievement by its index (this way the array is exposed)
	public GameAchievement GetAchievementByIdx(int idx){
		// Throws IndexOutOfRangeException for an idx outside achievementsIds.
		return GetAchievementById(GetAchievementIdByIdx(idx));
	}
	// Returns its ID (its name) by its index
	public string GetAchievementIdByIdx(int idx){
		return achievementsIds[idx];
	}
	// Return its index by its ID (its name)
	public int GetAchievementIdx(string id){
		for (int i=0;i<achievementsIds.Length;i++)
			if (achievementsIds[i]==id) return i;
		// -1 when the id is not in achievementsIds.
		return -1;
	}
	// Ask for the achievements to the backend
	public void LoadAchievements(SolnoLioCommandResult cmdLoadAchsResult){
		this.cmdLoadAchsResult = cmdLoadAchsResult;
		// With no service the caller gets (false, message) at once and nothing is loaded.
		if (SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase().IsServiceAvailable()){
			SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendAchievements().LoadAchievements(new SolnoLioLoadAchievementsResult(onAchLoadingFinish));
		}else if (cmdLoadAchsResult!=null)
			cmdLoadAchsResult(false, "[SolnoLio] No service available");
	}
	
	// Check if an achievement has been previously reported
	public bool HasAchievement(string achName){
		GameAchievement ach = GetAchievementById(achName);
		if (ach != null) return ach.completed;
		return false;
	}
	
	// Unlock an achievement and send it to the backend
	public void UnlockAchievement(string achName, SolnoLioCommandResult cmdFinish){
		
		if (!SolnoLioLeaderboardsAndAchievementsBackEnd.IsEnabled() || SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase() == null) return;
		
		
		GameAchievement ach = GetAchievementById(achName);
		if (ach != null){
			// Skipped only when both completed and submitted. A completed but unsubmitted
			// achievement is queued again.
			if (!ach.completed || !ach.submitted){ // If the achievement has been previously completed and submitted ignores
				
				
				ach.completed = true;
				ach.percentComplete = 100.0f;
				ach.submitted = false; // submit = false, ready to be sent to the backend
				ach.lastReportedDate = System.DateTime.Now;

                // Offline, the pending flag is saved and success is reported now. The send waits
                // for a later load to re-arm the queue.
                if (!SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendBase().IsServiceAvailable()){
					Debug.Log("[SolnoLio] UnlockAchievement. The backend service is not available. Send it later");
					// Save the pending achievement progress in this player device for sending it later
					string keyPref = string.Format("user:{0}:ach:{1}", GamePlayer.PlayerName, ach.identifier);
					PlayerPrefs.SetInt(keyPref,0); // 0 = not submitted to the backend server
					if (cmdFinish!=null) cmdFinish(true, string.Empty);
				}else{
					// Presetting accumTime to the interval makes the next Update send without the
					// 2-second wait.
					accumTime = CHECK_EVERY_SECS;
					checkAchQueue = true;
					cmdResult = cmdFinish;
				}
			}else{
				Debug.Log(string.Format("[SolnoLio] The achievement {0} was already sent to the backend", ach.identifier));
				if (cmdFinish!=null) cmdFinish(true, string.Empty);
			}
		}else
			Debug.LogError(string.Format("[SolnoLio] Cannot find the specified achievement: {0}", achName));
	}
	
	// internal - Callback for reporting an achievement. If error remember to send it later
	private void onAchReportedInternal(bool finishOk, string error){
		
		if (finishOk){
			if (sendingAch != null){
				sendingAch.submitted = true;
				string keyPref = string.Format("user:{0}:ach:{1}", GamePlayer.PlayerName, sendingAch.identifier);
				// Removing the key clears the pending flag on this device. Re-arming sends the
				// next pending one after another 2-second wait.
				PlayerPrefs.DeleteKey(keyPref);
				checkAchQueue = true;
				Debug.Log( string.Format("[SolnoLio] The achievement {0} was submitted to the server", sendingAch.identifier) );
			}
		}else{
			Debug.Log( string.Format("[SolnoLio] The achievement {0} cannot be submitted to the server. Saved to do it later.", sendingAch.identifier) );
			
            if (sendingAch != null)
            {
				sendingAch.attempt++;
				string keyPref = string.Format("user:{0}:ach:{1}", GamePlayer.PlayerName, sendingAch.identifier);
                
				// On the fifth failure the local flag is dropped and this achievement is not
				// retried.
				if (sendingAch.attempt == MAX_ATTEMPS){ 				
					PlayerPrefs.DeleteKey(keyPref);
				}else{
					PlayerPrefs.SetInt(keyPref,0);
				}
			}
		}
	
		sendingAch = null;

		// Called once: a backend that answers before UnlockAchievement returns would otherwise
		// have Update tell the caller a second time.
		if (cmdResult != null){
			SolnoLioCommandResult finished = cmdResult;
			cmdResult = null;
			finished(finishOk, error);
		}
	}
	
	// The callback for loading the achievements
	private void onAchLoadingFinish(bool finishOk, string error, List<GameAchievement> gameAchs){
	
		if (!finishOk){ // Error loading achievements from the backend
			Debug.LogWarning("[SolnoLio] Cannot load achievements form backend");
		}else{ 
			if (gameAchs != null){
				for (int i=0;i<gameAchs.Count;i++){
					GameAchievement ach1 = gameAchs[i] ;
					GameAchievement ach2 = GetAchievementById(gameAchs[i].identifier);
					if (ach1 != null && ach2 != null){
						// The server already has it completed, so the local pending flag is no
						// longer needed.
						if (ach1.completed && !ach2.completed && !ach2.submitted){
	                        string keyPref = string.Format("user:{0}:ach:{1}", GamePlayer.PlayerName, ach2.identifier);
	                        PlayerPrefs.DeleteKey(keyPref);
						}
						ach2.isHidden = ach1.isHidden;
						// Server values replace the local ones for every achievement the server
						// returns, except that a local completion still pending submission is kept.
						ach2.completed = ach1.completed || (ach2.completed && !ach2.submitted);
						ach2.lastReportedDate = ach1.lastReportedDate;
						ach2.percentComplete = ach1.percentComplete;
					}
				}
				// Re-arms the queue with the wait already elapsed, so anything still unsubmitted
				// goes out on the next frame.
				accumTime = CHECK_EVERY_SECS;
				checkAchQueue = true;
			}
		}
		
		if (cmdLoadAchsResult!=null) 
			cmdLoadAchsResult(finishOk, error);
	}
	
	public void ShowDashboard(){
		SolnoLioLeaderboardsAndAchievementsBackEnd.GetBackendAchievements().ShowDashboard();
	}
}
