using System;
using UnityEngine;

/// <summary>
/// The game's access to Facebook and Twitter through a platform bridge (ISolnolioSocial). A platform
/// with no bridge has no social API: every call reports "API not available..." through its event.
/// </summary>
public class SolnoLioSocial : MonoBehaviorSingletonCreate<SolnoLioSocial>
{
	public static event Action fbLoginDidSucceedEvent;
	public static event Action<string> fbLoginDidFailEvent;
	public static event Action fbRequestSucceededEvent;
	public static event Action<string> fbRequestFailedEvent;
	public static event Action requestSucceededEvent;
	public static event Action<string> requestFailedEvent;

	private ISolnolioSocial social = null;

	protected override void Initialize()
	{
		DontDestroyOnLoad(this);
	}

	public bool IsSocialApiAvailable()
	{
		return social != null && Application.internetReachability != NetworkReachability.NotReachable;
	}

	public bool IsFacebookLoggedIn()
	{
		return IsSocialApiAvailable() && social.IsLoggedIn();
	}

	public void LoginFacebook()
	{
		if (IsSocialApiAvailable())
		{
			social.LoginFacebook();
		}
		else if (fbLoginDidFailEvent != null)
		{
			fbLoginDidFailEvent("API not available...");
		}
	}

	public void PostFacebookMessage(string msg, string caption, string description, string name, string picture, string link)
	{
		if (IsSocialApiAvailable())
		{
			social.PostMessage(msg, caption, description, name, picture, link);
		}
		else if (fbRequestFailedEvent != null)
		{
			fbRequestFailedEvent("API not available...");
		}
	}
}
