using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds each scene the game loads by name, in code: the objects the scripts find and the inspector fields they read.
	/// </summary>
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Application.RegisterScene("Startup", Startup);
			Application.RegisterScene("SocialDemo", SocialDemo);
			Application.RegisterScene("MainMenu", MainMenu);
			Application.RegisterScene("MoreGames", MenuScenes.MoreGames);
			Application.RegisterScene("InGame", InGame);
			Application.RegisterScene("ServerTesters", ServerTesters);
		}

		/// <summary>The port of GarvaRoInfo's sandbox address (http://127.0.0.1:8888/garvarosff), where the host starts the server stand-in.</summary>
		public const int ServerPort = 8888;

		private static void Startup()
		{
			GameObject startup = new GameObject("Startup");
			startup.AddComponent<global::Startup>();
			startup.AddComponent<Locale>();
			// The platform SDKs start with the first scene (the Android build's start-up objects).
			GameObject sdks = new GameObject("SDKs");
			sdks.AddComponent<StartupAndroid>();
			sdks.AddComponent<UmengEx>();
			sdks.AddComponent<ChromeUserName>();
			MenuScenes.Startup();

			// The game server's settings (sandbox: the server stand-in) and the managers that talk to it.
			GameObject garvaRo = new GameObject("GarvaRo");
			garvaRo.AddComponent<GarvaRoInfo>().useSandboxEnv = true;
			garvaRo.AddComponent<LeaderboardManager>();
			garvaRo.AddComponent<LeaderboardTypeManager>();
			garvaRo.AddComponent<PlayerInfoManager>();
			garvaRo.AddComponent<ServerDate>();
			garvaRo.AddComponent<ReceiptValidator>();
			garvaRo.AddComponent<StartupQuery>();
			garvaRo.AddComponent<DailyOffer>();
			// Kongregate's web API: the stand-in beside the game server.
			KonUseItem.CMD_URL = "http://127.0.0.1:" + ServerPort + "/api/use_item.json";
		}

		/// <summary>The sign-in demo (not loaded by the game): a picture that shows the user's image, and a sign that greets them.</summary>
		private static void SocialDemo()
		{
			GameObject picture = new GameObject("UserImage");
			picture.AddComponent<MeshRenderer>();
			picture.AddComponent<ShowUserImage>();
			GameObject sign = new GameObject("UserLoginSign");
			sign.tag = "UserLogin";
			sign.AddComponent<TextMesh>();
			sign.AddComponent<GUIText>();
		}

		// Debug screens over the game server (after Startup, which holds the managers).
		private static void ServerTesters()
		{
			GameObject testers = new GameObject("ServerTesters");
			testers.AddComponent<ServerDateTester>();
			testers.AddComponent<ReceiptValidatorTester>();
			testers.AddComponent<LeaderboardTypeTester>();
			testers.AddComponent<DailyOfferTester>();
		}

		private static void MainMenu()
		{
			Sound<SoundListMenu, MainMenuMusicMgr>();
			MenuScenes.MainMenu();
		}

		private static void InGame()
		{
			Sound<SoundListInGame, InGameMusicMgr>();
		}

		/// <summary>
		/// A scene's sound: the SoundManager with the scene's sound list, then the scene's music manager. Build it first in the scene:
		/// the list fills in its Start, which must come before the Start of anything that plays a sound.
		/// </summary>
		public static void Sound<TList, TMusic>() where TList : SoundList where TMusic : MonoBehaviour
		{
			RegisterClips<TList>();
			GameObject sound = new GameObject("SoundManager");
			sound.AddComponent<TList>();
			sound.AddComponent<SoundManager>();
			new GameObject(typeof(TMusic).Name).AddComponent<TMusic>();
		}

		// The game's audio clips are not here: each sound of the list gets a blank clip, as long as the list's cut time, or 1 s.
		private static void RegisterClips<TList>() where TList : SoundList
		{
			GameObject lists = new GameObject("SoundClips");
			TList list = lists.AddComponent<TList>();
			PlayerLoop.Send(lists, "Start");
			for (int id = 0; list.GetSoundProp(id) != null; id++)
			{
				SoundProp sp = list.GetSoundProp(id);
				if (sp.name.Length > 0)
					Resources.Register(sp.name, new AudioClip { name = sp.name, length = sp.duration > 0f ? sp.duration : 1f });
			}
			Object.DestroyImmediate(lists);
		}
	}
}
