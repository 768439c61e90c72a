using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start-up, platform and sound objects: Tapjoy's pay-per-action and, on iOS, iCloud's change
	/// messages in the Startup scene (both keep their objects across the scenes), and the run's objects that play a
	/// sound of their own (SMAudioSourceGlobal, with the id of the loop the in-game sound list gives them).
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

		/// <summary>
		/// InGame, after the run's objects and the introduction's set: the reaper's model sounds its loop while it is out,
		/// riding after the player (ReaperManager shows it) or waiting by the outhouse in the introduction.
		/// </summary>
		public static void AddRunSounds()
		{
			Loop(UnityEngine.Object.FindObjectOfType<ReaperManager>().reaper.gameObject, SndIdInGame.SND_REAPER_CLOSE);
			IntroductionContainer introduction = UnityEngine.Object.FindObjectOfType<IntroductionManager>().container;
			foreach (IntroductionGrimmy grimmy in introduction.GetComponentsInChildren<IntroductionGrimmy>(true))
				Loop(grimmy.reaper, SndIdInGame.SND_REAPER_CLOSE);
		}

		private static void Loop(GameObject owner, SndIdInGame sound)
		{
			owner.AddComponent<SMAudioSourceGlobal>().sndId = (int)sound;
		}

		/// <summary>The host's "sounds" command: what the scene's SoundManager plays now, by channel group (there is no audio output).</summary>
		public static void PrintSounds()
		{
			if (!MonoBehaviorSingleton<SoundManager>.IsAvailable())
			{
				Console.WriteLine("[sound] no SoundManager");
				return;
			}
			SoundManager sound = MonoBehaviorSingleton<SoundManager>.Instance;
			string[] names = { "music", "fx", "gui" };
			SoundGroup[] groups = { sound.GetMusicGroup(), sound.GetFXGroup(), sound.GetGUIGroup() };
			for (int i = 0; i < groups.Length; i++)
				foreach (SoundChannel channel in groups[i].GetChannels().Where(c => !c.Available))
					Console.WriteLine("[sound] " + names[i] + " " + channel.PlayingSoundProp.name + (channel.PlayingSoundProp.loop ? " (loop)" : ""));
		}
	}
}
