// Stand-in for Unity's UnityEngine.SocialPlatforms.UserState: a user's presence.
namespace UnityEngine.SocialPlatforms
{
	public enum UserState
	{
		Online,
		OnlineAndAway,
		OnlineAndBusy,
		Offline,
		Playing
	}
}
