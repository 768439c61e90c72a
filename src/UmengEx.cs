using UnityEngine;
using Umeng;

/// <summary>
/// UMeng EX.
/// </summary>
public class UmengEx : MonoBehaviour
{
	/// <summary>
	/// Logging is turned off before the analytics session starts.
	/// </summary>
	void Start()
	{
		// Disable log.
		Analytics.SetLogEnabled(false);
		
		// Init UMeng Analytics.
		Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "EXAMPLE_STORE");
		Analytics.UpdateOnlineConfig();
	}
}
