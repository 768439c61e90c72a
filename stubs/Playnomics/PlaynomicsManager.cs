// Stand-in for the Playnomics analytics plug-in (namespace Playnomics, and its PlaynomicsManager, which is handed the
// game's SocialUserData). Nothing is sent anywhere: the user info is kept and logged.
using UnityEngine;

namespace Playnomics
{
	/// <summary>The plug-in's namespace, which the game imports; the stand-in needs nothing in it but this marker.</summary>
	internal static class PlaynomicsSdk
	{
	}
}

public static class PlaynomicsManager
{
	/// <summary>Stand-in only: the last user info sent.</summary>
	public static SocialUserData lastUserInfo;

	public static void SendUserInfo(SocialUserData userData)
	{
		lastUserInfo = userData;
		Debug.Log(string.Format("Playnomics. user info: {0} {1} {2}", userData.Id, userData.Gender, userData.Location));
	}
}
