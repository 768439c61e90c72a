using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

/// <summary>
/// The Google Play player as the engine's Social API sees it (Social.localUser on Android).
/// Signing in logs in to Google+ and fetches the profile, which stays in UserData; avatarUrl is
/// the profile picture without a size, so callers add the one they need.
/// </summary>
public class GPSUser : ILocalUser
{
	private IVelneLix velneLix = new VelneLixAndroid();
	private SocialUserData userData;
	private IUserProfile[] friendProfiles = new IUserProfile[0];
	private bool isAuthenticated;

	public string avatarUrl = string.Empty;

	public SocialUserData UserData { get { return userData; } }

	public string userName { get { return userData != null ? userData.Name : string.Empty; } }
	public string id { get { return userData != null ? userData.Id : string.Empty; } }
	public UserState state { get { return isAuthenticated ? UserState.Online : UserState.Offline; } }
	public Texture2D image { get { return null; } }
	public bool authenticated { get { return isAuthenticated; } }
	public IUserProfile[] friends { get { return friendProfiles; } }

	public void Authenticate(Action<bool> callback)
	{
		velneLix.Login(
			delegate() { velneLix.RetrieveUserInfo(delegate(SocialUserData data) { OnUserInfo(data, callback); }, delegate(string error) { OnFailed(error, callback); }); },
			delegate(string error) { OnFailed(error, callback); });
	}

	private void OnUserInfo(SocialUserData data, Action<bool> callback)
	{
		userData = data;
		avatarUrl = data.Picture;
		isAuthenticated = true;
		if (callback != null)
		{
			callback(true);
		}
	}

	private void OnFailed(string error, Action<bool> callback)
	{
		Debug.Log("GPSUser. Sign-in failed: " + error);
		isAuthenticated = false;
		if (callback != null)
		{
			callback(false);
		}
	}

	public void LoadFriends(Action<bool> callback)
	{
		velneLix.RetrieveFriendsInfo(
			delegate(SocialUserFriend[] list)
			{
				List<IUserProfile> profiles = new List<IUserProfile>();
				foreach (SocialUserFriend friend in list)
				{
					profiles.Add(new UserProfile(friend.Name, friend.Id, UserState.Offline));
				}
				friendProfiles = profiles.ToArray();
				if (callback != null) callback(true);
			},
			delegate(string error) { if (callback != null) callback(false); });
	}
}
