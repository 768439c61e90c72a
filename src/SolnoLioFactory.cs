/*
 * Maps a backend type to the shared instance of that backend's base, leaderboards or achievements
 * part; each method switches on the same two supported values and returns what that class's
 * GetInstance gives.
 */
using UnityEngine;

public class SolnoLioFactory {

	public SolnoLioFactory () {}
	
	public static BackendBase CreateBase(SolnoLioLeaderboardsAndAchievementsBackendType be)
	{
		switch(be){
			case SolnoLioLeaderboardsAndAchievementsBackendType.GAMECENTER:
				return BackendGameCenter.GetInstance();
			
			case SolnoLioLeaderboardsAndAchievementsBackendType.GARVARO:
				return BackendBlackLord.GetInstance();
			
			default:
				// Any other value, OFFLINE included, lands here; the null result leaves the
				// callers' null checks to keep the library idle.
				Debug.LogError("SolnoLioFactory. The specified SolnoLio Backend is unknown.");
				return null;
		}		
	}
	
	/// <summary>
	/// Pass the same value to all three methods so the base, leaderboards and achievements parts
	/// come from one backend.
	/// </summary>
	public static BackendLeaderboardsBase CreateLeaderboards(SolnoLioLeaderboardsAndAchievementsBackendType be)
	{
		switch(be){
			case SolnoLioLeaderboardsAndAchievementsBackendType.GAMECENTER:
				return BackendLeaderboardsGameCenter.GetInstance();
			
			case SolnoLioLeaderboardsAndAchievementsBackendType.GARVARO:
				return BackendLeaderboardsBlackLord.GetInstance();
			
			default:
				Debug.LogError("SolnoLioFactory. The specified SolnoLio Backend is unknown.");
				return null;
		}		
	}
	
	public static BackendAchievementsBase CreateAchievements(SolnoLioLeaderboardsAndAchievementsBackendType be)
	{
		switch(be){
			case SolnoLioLeaderboardsAndAchievementsBackendType.GAMECENTER:
				return BackendAchievementsGameCenter.GetInstance();
			
			case SolnoLioLeaderboardsAndAchievementsBackendType.GARVARO:
				return BackendAchievementsBlackLord.GetInstance();
			
			default:
				Debug.LogError("SolnoLioFactory. The specified SolnoLio Backend is unknown.");
				return null;
		}	
	}
}
