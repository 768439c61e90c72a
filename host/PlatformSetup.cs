using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start-up, platform and sound objects of issue 27: Tapjoy's pay-per-action and, on iOS, iCloud's change
	/// messages in the Startup scene (both keep their objects across the scenes).
	/// </summary>
	public static class PlatformSetup
	{
		public static void AddStartup()
		{
			// Hears the level-up and the mob's end, and tells Tapjoy the action done.
			new GameObject("TapjoyActionsManager").AddComponent<TapjoyActionsManager>();
			// The iCloud plug-in sends its change messages to the object named iCloudManager (it names its object so);
			// the listener beside it logs the keys changed.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				GameObject iCloud = new GameObject("iCloudManager");
				iCloud.AddComponent<iCloudManager>();
				iCloud.AddComponent<iCloudEventListener>();
			}
		}
	}
}
