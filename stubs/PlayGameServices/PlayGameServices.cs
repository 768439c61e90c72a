// Stand-in for the Google Play game services plug-in (PlayGameServices, prime31 style): only the start-up calls the
// game makes. There is no Google Play here; it keeps the settings it was started with and logs them.
using UnityEngine;

public static class PlayGameServices
{
	private static bool debugLog;

	/// <summary>Stand-in only: the client id init was given (null until init runs).</summary>
	public static string clientId;

	public static void enableDebugLog(bool shouldEnable)
	{
		debugLog = shouldEnable;
	}

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		PlayGameServices.clientId = clientId;
		if (debugLog)
		{
			Debug.Log(string.Format("PlayGameServices. init {0} appState: {1} metadata: {2} pause: {3}", clientId, requestAppStateScope, fetchMetadataAfterAuthentication, pauseUnityWhileShowingFullScreenViews));
		}
	}
}
