using UnityEngine;

/// <summary>
/// Sign-in checks for the social features (versus matches, finished mobs). Sign-in goes through
/// Social.localUser, as the login popup does.
/// </summary>
public class SocialUtils
{
	public static bool IsSocialLoggedIn()
	{
		return Social.localUser != null && Social.localUser.authenticated;
	}

	/// <summary>
	/// Whether a sign-in service is there to log in with at all.
	/// </summary>
	public static bool CanLogIn()
	{
		return Social.localUser != null;
	}
}
