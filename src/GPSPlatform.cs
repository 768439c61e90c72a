using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The social platform of the Google Play build: its local user is a GPSUser. Scores and
/// achievements stay on the device, as the engine's Local platform keeps them.
/// </summary>
public class GPSPlatform : ISocialPlatform
{
	private GPSUser user = new GPSUser();
	private Local device = new Local();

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

	public void ReportProgress(string achievementID, double progress, Action<bool> callback) { device.ReportProgress(achievementID, progress, callback); }
	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { device.LoadAchievementDescriptions(callback); }
	public void LoadAchievements(Action<IAchievement[]> callback) { device.LoadAchievements(callback); }
	public IAchievement CreateAchievement() { return device.CreateAchievement(); }
	public void ReportScore(long score, string board, Action<bool> callback) { device.ReportScore(score, board, callback); }
	public void LoadScores(string leaderboardID, Action<IScore[]> callback) { device.LoadScores(leaderboardID, callback); }
	public ILeaderboard CreateLeaderboard() { return device.CreateLeaderboard(); }
	public void LoadScores(ILeaderboard board, Action<bool> callback) { device.LoadScores(board, callback); }
	public void ShowAchievementsUI() { device.ShowAchievementsUI(); }
	public void ShowLeaderboardUI() { device.ShowLeaderboardUI(); }
}
