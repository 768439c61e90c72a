// Stand-in for the Umeng analytics SDK (namespace Umeng: Analytics and its game-analytics part GA), the calls the game
// makes. Nothing is sent anywhere: the session and each event are logged when logging is on.
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		protected static bool logEnabled = true;

		/// <summary>Stand-in only: the app key of the started session (null before it starts).</summary>
		public static string appKey;
		public static string channelId;

		public static void SetLogEnabled(bool value)
		{
			logEnabled = value;
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			Analytics.appKey = appKey;
			Analytics.channelId = channelId;
			Log("session started, channel " + channelId);
		}

		public static void UpdateOnlineConfig()
		{
			Log("online config kept as it is (no server)");
		}

		protected static void Log(string message)
		{
			if (logEnabled)
			{
				Debug.Log("Umeng. " + message);
			}
		}
	}
}
