using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The signed-in player's friends, fetched from Google+ once per request and kept for the session.
/// It asks for them as soon as it is created; OnFacebookFriendsLoaded is raised each time a list
/// arrives.
/// </summary>
public class SocialFriendsManager : MonoBehaviorSingletonCreate<SocialFriendsManager>
{
	public delegate void OnFriendsLoaded();
	public event OnFriendsLoaded OnFacebookFriendsLoaded;

	private IVelneLix velneLix = new VelneLixAndroid();
	private List<SocialUserFriend> friends = new List<SocialUserFriend>();
	private bool friendsLoaded = false;
	private bool requesting = false;

	public bool FriendsLoaded { get { return friendsLoaded; } }

	protected override void Initialize()
	{
		DontDestroyOnLoad(this);
		RequestFriends();
	}

	/// <summary>
	/// Asks for the friends unless a request is already on its way. Without a sign-in or a network
	/// the request fails and the list stays as it was.
	/// </summary>
	public void RequestFriends()
	{
		if (requesting)
			return;

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("SocialFriendsManager. No internet connection...");
			return;
		}

		requesting = true;
		velneLix.RetrieveFriendsInfo(OnRetrieveFriendsSuccess, OnRetrieveFriendsError);
	}

	/// <summary>
	/// A copy of the list: the first flag keeps only friends with a picture, the second sorts by name.
	/// </summary>
	public List<SocialUserFriend> GetFriends(bool withPictureOnly, bool sortByName)
	{
		List<SocialUserFriend> list = new List<SocialUserFriend>();
		foreach (SocialUserFriend friend in friends)
		{
			if (!withPictureOnly || !string.IsNullOrEmpty(friend.Picture))
			{
				list.Add(friend);
			}
		}
		if (sortByName)
		{
			list.Sort((a, b) => string.Compare(a.Name, b.Name, System.StringComparison.OrdinalIgnoreCase));
		}
		return list;
	}

	public SocialUserFriend GetFriend(string id)
	{
		return friends.Find(f => f.Id == id);
	}

	private void OnRetrieveFriendsSuccess(SocialUserFriend[] list)
	{
		requesting = false;
		friends = new List<SocialUserFriend>(list);
		friendsLoaded = true;

		if (OnFacebookFriendsLoaded != null)
		{
			OnFacebookFriendsLoaded();
		}
	}

	private void OnRetrieveFriendsError(string error)
	{
		requesting = false;
		Debug.Log("SocialFriendsManager. Friends not loaded: " + error);
	}
}
