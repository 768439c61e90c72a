using UnityEngine;

/// <summary>
/// Static hub that picks the backend and signs the player in. It then runs the startup chain: load
/// local pending achievements, load server achievements, then load and send pending scores.
/// </summary>
public class SolnoLioLeaderboardsAndAchievementsBackEnd {

	// Backends availables. Solnolio can support one backend to comunicate with an external server 
	// The backends are: OFFLINE, GARVARO, GAMECENTER
	private static SolnoLioLeaderboardsAndAchievementsBackendType backendToUse;
	
	// The two diferent modes allowed. Online/Offline
	private enum Mode {OFFLINE=0, ONLINE};

	// Internal attributes used in initialization and from SolnoLio.cs
	private static Mode mode;
	private static BackendBase backend;
	private static BackendLeaderboardsBase backendLeaderboards;
	private static BackendAchievementsBase backendAchievements;

	// Result passed when finished a SolnoLio command
	private static SolnoLioCommandResult result;
	
	private static SolnoLioAchievements gameAchievements; // The object SolnoLioAchievements
	private static SolnoLioLeaderboards gameLeaderboards; // The object SolnoLioLeaderboards
	
	// The internal initialization state
	private enum InitState{NONE, AUTHING, AUTH_END, LOADING_ACHS, SENDING_LBS, INITIAL_HANDSHAKE_DONE};
	private static InitState state; // Set before calling SolnoLioLeaderboardsAndAchievementsBackEnd.Init		

	private static SolnoLioLeaderboardsAndAchievementsBackendType selectedBackendType; // Set by the caller just before initialization

	private static string editorTestPlayerName; // The player name to use when BL is running inside of Unity IDE

	public static void Init(){
		Init(selectedBackendType,
			    gameAchievements, 
				gameLeaderboards,
			    editorTestPlayerName);
	}
	
	// Initialization flow: 
	//  1. Init library, authentication (BL Server or GC or other), load player achievements from server and send pending scores				
	public static void Init(SolnoLioLeaderboardsAndAchievementsBackendType backendToUse, SolnoLioAchievements ga, SolnoLioLeaderboards gl, string editorTestPlayerName){
		selectedBackendType = backendToUse;
		gameAchievements = ga;
		gameLeaderboards = gl;
		SolnoLioLeaderboardsAndAchievementsBackEnd.editorTestPlayerName = editorTestPlayerName;

		// In the editor the test name becomes the player name, and every PlayerPrefs key is built
		// from it.
		if (Application.isEditor) GamePlayer.PlayerName = editorTestPlayerName;
		
		// Returns with backend still null. The achievements and leaderboards check for null and
		// stay idle.
		if (!IsEnabled() || backendToUse == SolnoLioLeaderboardsAndAchievementsBackendType.OFFLINE){ // Offline since 1st time, no back-end is given
			if (log)
				Debug.Log("[SolnoLio] No backend selected or GameCenter is disabled in the settings. Disabling SolnoLio.");
			return;
		}
		backend = SolnoLioFactory.CreateBase(backendToUse);
		backendLeaderboards = SolnoLioFactory.CreateLeaderboards(backendToUse);
		backendAchievements = SolnoLioFactory.CreateAchievements(backendToUse);
		
		// State moves AUTHING, LOADING_ACHS, SENDING_LBS, INITIAL_HANDSHAKE_DONE. No service, a
		// failed auth or a logout jumps straight to INITIAL_HANDSHAKE_DONE with mode OFFLINE.
		if (IsEnabled() && !IsLoggedIn() && backendToUse != SolnoLioLeaderboardsAndAchievementsBackendType.OFFLINE){ // Lets begin the SolnoLio initialization
			if (!IsEnabled()){
				if (log)
					Debug.Log("[SolnoLio] is not enabled. Login aborted.");
				return;
			}				
			
			state = InitState.NONE;
			if (backend.IsServiceAvailable()){
				state = InitState.AUTHING;
				backend.AuthenticatePlayer(null, new SolnoLioCommandResult(onAuthPlayer), new SolnoLioCommandResult(onAuthPlayerLogout));
			}else{ // No Internet connection -> Operate in offline mode as the default one
				if (log)
					Debug.Log("[SolnoLio] No Internet connection or service not available Go OFFLINE.");
				mode = Mode.OFFLINE;
				state = InitState.INITIAL_HANDSHAKE_DONE;
			}
		}	
	}

	// Returns if the player is already authenticated
	public static bool IsLoggedIn(){
		if (backend == null)
			return false;
		// OFFLINE counts as not logged in even after the handshake is done.
		if (mode == Mode.OFFLINE)
			return false;
		if (state == InitState.INITIAL_HANDSHAKE_DONE){
			return backend.IsPlayerAuthenticated();
		}
		return false;
	}

	// True if the player is authenticated and able to talk to the selected backed (online)
	public static bool IsOnline(){
		return mode == Mode.ONLINE;
	}
	
	// According to a flag inside the settings, returns if SolnoLio can try to be anabled using an external backend
	public static bool IsEnabled(){
		return ConfigParams.Instance.useLeaderboardsAndAchievementsBackend;
	}
		
	// Internal - Callback for a complete backend player authentication
	private static void onAuthPlayer(bool finishOk, string error){
		if (!finishOk){ // Error in authentication
			if (log)
				Debug.Log( string.Format("[SolnoLio] Player cannot be authenticated. err: {0}", error) );
			mode = Mode.OFFLINE;
			state = InitState.INITIAL_HANDSHAKE_DONE;
		}else{ // Player authenticated in a more upper method: PlaySerices, GameCenter,etc. Now check in the BL server if we find a position for him in the leaderboards
			
			mode = Mode.ONLINE;
			state = InitState.LOADING_ACHS; // next state

			// The backend name replaces the local one before pending keys are read, since every
			// PlayerPrefs key embeds it.
			GamePlayer.PlayerName = backend.GetPlayerName();
			if (log)
				Debug.Log( string.Format("[SolnoLio] Player Name: {0}", GamePlayer.PlayerName) );

            gameAchievements.LoadPendingsFromLocal(GamePlayer.PlayerName);
			gameAchievements.LoadAchievements(new SolnoLioCommandResult(onAchsLoaded));	
		}
	}

	// Callback for a logout
	private static void onAuthPlayerLogout(bool finishOk, string error){
		if (log)	
			Debug.Log("[SolnoLio] Logged out");
		mode = Mode.OFFLINE;
		state = InitState.INITIAL_HANDSHAKE_DONE;					
	}
	
	// Internal - Callback called when the achievements loading process has been done
	private static void onAchsLoaded(bool finishOk, string error){
		// Runs whether or not the achievement load succeeded, so pending scores are still sent.
		gameLeaderboards.LoadPendingsFromLocal(GamePlayer.PlayerName);
		gameLeaderboards.ReportPendingScores(new SolnoLioCommandResult(onLeaderboardSendPendingsDone));
		state = InitState.SENDING_LBS;		
	}

	// Internal - Callback called when the scores saved into local have been sent to the server
	private static void onLeaderboardSendPendingsDone(bool finishOk, string error){
		// Reached only when a score scan finds nothing left unsubmitted while the service is
		// available.
		state = InitState.INITIAL_HANDSHAKE_DONE;
	}

	// Returns the current backend base
	public static BackendBase GetBackendBase(){
		return backend;
	}
	
	// Returns the current backend leaderboards 
	public static BackendLeaderboardsBase GetBackendLeaderboards(){
		return backendLeaderboards;
	}
	
	// Returns the current backend achievements
	public static BackendAchievementsBase GetBackendAchievements(){
		return backendAchievements;
	}
	
    /// <summary>
    /// Gates all diagnostic logging in this class.
    /// </summary>
    static bool log= false;
}
