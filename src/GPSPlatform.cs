using System;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The social platform of the Google Play build: its local user is a GPSUser. The scores and
/// achievements reported to it are kept as the engine's local platform keeps them.
/// </summary>
public class GPSPlatform : Local
{
	private GPSUser user = new GPSUser();

	public override ILocalUser localUser { get { return user; } }

	public override void Authenticate(ILocalUser localUser, Action<bool> callback)
	{
		localUser.Authenticate(callback);
	}
}
