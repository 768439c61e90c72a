using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

/// <summary>
/// The social platform of the Google Play build: its local user is a GPSUser.
/// </summary>
public class GPSPlatform : ISocialPlatform
{
	private GPSUser user = new GPSUser();

	public ILocalUser localUser { get { return user; } }

	public void Authenticate(ILocalUser localUser, Action<bool> callback)
	{
		localUser.Authenticate(callback);
	}

	public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
	{
		List<IUserProfile> found = new List<IUserProfile>();
		foreach (string userID in userIDs)
		{
			if (userID == user.id)
			{
				found.Add(user);
				continue;
			}
			foreach (IUserProfile friend in user.friends)
			{
				if (friend.id == userID)
				{
					found.Add(friend);
					break;
				}
			}
		}
		if (callback != null) callback(found.ToArray());
	}

	// The game keeps its leaderboards and achievements on its own server on this platform, so the
	// platform's own ones answer that nothing was done.
	public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (callback != null) callback(new IAchievementDescription[0]); }
	public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
	public IAchievement CreateAchievement() { return new Achievement(); }
	public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
	public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }
	public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
	public void LoadScores(ILeaderboard board, Action<bool> callback) { if (callback != null) callback(false); }
	public void ShowAchievementsUI() { Debug.Log("GPSPlatform. No achievements screen"); }
	public void ShowLeaderboardUI() { Debug.Log("GPSPlatform. No leaderboards screen"); }
}
