// Stand-in for the Google+ Android plug-in's C# side (GooglePlusManager: static calls into the native Google+ sign-in,
// events for its answers, built against the game's SocialUserData and SocialUserFriend). There is no Google+ here:
// the account is a local one kept in memory, and every answer comes at once.
using System;
using System.Collections.Generic;

public static class GooglePlusManager
{
	public static event Action loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action logoutDidSucceedEvent;
	public static event Action<string> logoutDidFailEvent;
	public static event Action<SocialUserData> requestUserDataSucceededEvent;
	public static event Action<SocialUserFriend[]> requestUserFriendsSucceededEvent;
	public static event Action<string> requestFailedEvent;

	private static bool loggedIn;

	/// <summary>Stand-in only: the account signed in on this device (a local player unless a test sets another).</summary>
	public static SocialUserData account = NewLocalAccount();

	/// <summary>
	/// Stand-in only: the account's friends (its circles): those the environment variable GAME_GOOGLEPLUS_FRIENDS names,
	/// as "id:Name,id:Name" (a friend without a name is called by the id), unless a test gives others.
	/// </summary>
	public static List<SocialUserFriend> friends = FriendsFromSetting();

	/// <summary>Stand-in only: when true, Login answers with loginDidFailEvent.</summary>
	public static bool failLogin;

	/// <summary>Stand-in only: signs out and puts back the local account with the setting's friends.</summary>
	public static void Reset()
	{
		loggedIn = false;
		failLogin = false;
		account = NewLocalAccount();
		friends = FriendsFromSetting();
	}

	private static List<SocialUserFriend> FriendsFromSetting()
	{
		List<SocialUserFriend> list = new List<SocialUserFriend>();
		string setting = Environment.GetEnvironmentVariable("GAME_GOOGLEPLUS_FRIENDS");
		foreach (string friend in (setting ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] idName = friend.Trim().Split(new[] { ':' }, 2);
			list.Add(new SocialUserFriend { Id = idName[0], Name = idName[idName.Length - 1] });
		}
		return list;
	}

	private static SocialUserData NewLocalAccount()
	{
		SocialUserData data = new SocialUserData();
		data.Id = "local-user";
		data.Name = "Player";
		return data;
	}

	public static void Login()
	{
		if (failLogin)
		{
			loggedIn = false;
			if (loginDidFailEvent != null) loginDidFailEvent("Sign-in failed");
			return;
		}
		loggedIn = true;
		if (loginDidSucceedEvent != null) loginDidSucceedEvent();
	}

	public static void Logout()
	{
		loggedIn = false;
		if (logoutDidSucceedEvent != null) logoutDidSucceedEvent();
	}

	public static bool IsLoggedIn()
	{
		return loggedIn;
	}

	/// <summary>Answers a copy of the signed-in account's profile.</summary>
	public static void RetrieveUserInfo()
	{
		if (!loggedIn)
		{
			if (requestFailedEvent != null) requestFailedEvent("Not signed in");
			return;
		}
		SocialUserData data = new SocialUserData();
		data.Id = account.Id;
		data.Name = account.Name;
		data.Username = account.Username;
		data.Gender = account.Gender;
		data.Birthday = account.Birthday;
		data.Email = account.Email;
		data.Location = account.Location;
		data.LocationId = account.LocationId;
		data.Picture = account.Picture;
		if (requestUserDataSucceededEvent != null) requestUserDataSucceededEvent(data);
	}

	public static void RetrieveFriendsInfo()
	{
		if (!loggedIn)
		{
			if (requestFailedEvent != null) requestFailedEvent("Not signed in");
			return;
		}
		if (requestUserFriendsSucceededEvent != null) requestUserFriendsSucceededEvent(friends.ToArray());
	}
}
