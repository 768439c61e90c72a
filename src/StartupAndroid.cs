using UnityEngine;

public class StartupAndroid:MonoBehaviour
{
	public void Awake()
	{
		// Debug logging is turned on in every build that runs this script.
		PlayGameServices.enableDebugLog(true);
		PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com",true,true,true);
		// The Google Play player is the engine's local user from here on.
		Social.Active = new GPSPlatform();
	}
}
