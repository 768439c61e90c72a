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
			Application.RegisterScene("BeldeToTestSelector", BeldeToTestSelector);
			Application.RegisterScene("BeldeToAdmin", BeldeToAdmin);
			Application.RegisterScene("SocialDemo", SocialDemo);
			Application.RegisterScene("MainMenu", MainMenu);
			Application.RegisterScene("MoreGames", MenuScenes.MoreGames);
			Application.RegisterScene("InGame", InGame);
			Application.RegisterScene("ServerTesters", ServerTesters);
			Application.RegisterScene("LeaderboardTesters", LeaderboardTesters);
			Application.RegisterScene("PlayerInfoTesters", PlayerInfoTesters);
			Application.RegisterScene("SolnoLioTesters", SolnoLioTesters);
			Application.RegisterScene("SocialTester", SocialTester);
			Application.RegisterScene("VersusTestMatch", () => new GameObject("VersusTestMatch").AddComponent<VersusTestMatchForm>());
		}

		/// <summary>The port of GarvaRoInfo's sandbox address (http://127.0.0.1:8888/garvarosff), where the host starts the server stand-in.</summary>
		public const int ServerPort = 8888;

		/// <summary>When set (tests on a free port), the server address the Startup scene gives GarvaRoInfo's sandbox.</summary>
		public static string ServerAddress;

		private static void Startup()
		{
			GameObject startup = new GameObject("Startup");
			startup.AddComponent<global::Startup>();
			startup.AddComponent<Locale>();
			// The platform SDKs start with the first scene (the Android build's start-up objects; the iOS build keeps the
			// engine's social platform, Game Center).
			GameObject sdks = new GameObject("SDKs");
			if (Application.platform != RuntimePlatform.IPhonePlayer) sdks.AddComponent<StartupAndroid>();
			sdks.AddComponent<UmengEx>();
			sdks.AddComponent<ChromeUserName>();
			// Google+ sign-in and profile, kept across the scenes.
			new GameObject("SolnoLioGP").AddComponent<SolnoLioGP>();
			PlatformSetup.AddStartup();
			MenuScenes.Startup();

			// The game server's settings (sandbox: the server stand-in) and the managers that talk to it.
			GameObject garvaRo = new GameObject("GarvaRo");
			GarvaRoInfo garvaRoInfo = garvaRo.AddComponent<GarvaRoInfo>();
			garvaRoInfo.useSandboxEnv = true;
			if (ServerAddress != null) garvaRoInfo.backendAddressSandbox = ServerAddress;
			garvaRo.AddComponent<LeaderboardManager>();
			garvaRo.AddComponent<LeaderboardTypeManager>();
			garvaRo.AddComponent<PlayerInfoManager>();
			garvaRo.AddComponent<ServerDate>();
			garvaRo.AddComponent<ReceiptValidator>();
			garvaRo.AddComponent<BeldeToManager>();
			garvaRo.AddComponent<StartupQuery>();
			// The start's query (SolnoLioConfig.Start sends it), which reads SolnoLioConfig from this object.
			garvaRo.AddComponent<SolnoLioStartupQuery>();
			VersusSetup.AddStartup(garvaRo);

			// The leaderboards, achievements and player-info reports (SolnoLio) beside them: on the phones through the game's
			// server, on iOS through the platform's social service; on any other platform there is no backend.
			SolnoLioConfig solnoLio = garvaRo.AddComponent<SolnoLioConfig>();
			solnoLio.lbAndAchsAndroid = SolnoLioLeaderboardsAndAchievementsBackendType.GARVARO;
			solnoLio.lbAndAchsIOS = SolnoLioLeaderboardsAndAchievementsBackendType.GAMECENTER;
			solnoLio.statAndroid = SolnoLioStatSystemType.GARVARO;
			solnoLio.statIOS = SolnoLioStatSystemType.GARVARO;
			// The saved game in the cloud: iCloud on iOS, Google Play Games on Android.
			solnoLio.webDSIOS = SolnoLioWebDataStoreType.ICLOUD;
			solnoLio.webDSAndroid = SolnoLioWebDataStoreType.GPGS;
			SolnoLioLeaderboards leaderboards = garvaRo.AddComponent<SolnoLioLeaderboards>();
			leaderboards.leaderboardsIds = new[] { "score" };
			leaderboards.lowToHighOrder = new[] { false };
			// The code names no achievement; one placeholder id lets the unlock and load run.
			garvaRo.AddComponent<SolnoLioAchievements>().achievementsIds = new[] { "achievement1" };
			garvaRo.AddComponent<SolnoLioPlayerInfoManager>();
			garvaRo.AddComponent<DailyOffer>();
			// Kongregate's web API: the stand-in beside the game server.
			KonUseItem.CMD_URL = "http://127.0.0.1:" + ServerPort + "/api/use_item.json";
			// The local notifications, kept across the scenes; after DailyOffer, whose Start would drop the offer they ask for.
			new GameObject("NotificationManager").AddComponent<NotificationManager>();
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

		// Debug screens over the leaderboards (after Startup).
		private static void LeaderboardTesters()
		{
			GameObject testers = new GameObject("LeaderboardTesters");
			testers.AddComponent<LeaderboardTester>();
			testers.AddComponent<LeaderboardGetTester>();
			testers.AddComponent<LeaderboardQueueCommands>();
			testers.AddComponent<LeaderboardGCTester>();
		}

		// Debug screens over the player-info reports (after Startup).
		private static void PlayerInfoTesters()
		{
			GameObject testers = new GameObject("PlayerInfoTesters");
			testers.AddComponent<PlayerInfoTester>();
			testers.AddComponent<PlayerSessionTester>();
			testers.AddComponent<PlayerInfoBuyItemTester>();
			testers.AddComponent<PlayerInfoInsertVarTester>();
		}

		// Debug screens over SolnoLio, the device info report and the statistics (after Startup).
		private static void SolnoLioTesters()
		{
			GameObject testers = new GameObject("SolnoLioTesters");
			testers.AddComponent<SolnoLioAddScoreTester>();
			testers.AddComponent<SolnoLioPlayerInfoTester>();
			testers.AddComponent<AddDevInfoTester>();
			testers.AddComponent<StatsManagerTest>();
		}

		// The engine's social menu example: sign-in, friends, achievements and scores of the active social platform.
		private static void SocialTester()
		{
			new GameObject("SocialTester").AddComponent<MenuTestingBehaviour>();
		}

		private static void MainMenu()
		{
			Sound<SoundListMenu, MainMenuMusicMgr>();
			// The missions, rewards and incentive pacing wake before the GUI.
			MissionsSetup.AddAll(new GameObject("Missions"));
			RunScene.MenuPlayer();
			MenuScenes.MainMenu();
			new GameObject("GD_SyncManager").AddComponent<GD_SyncManager>();
		}

		private static void InGame()
		{
			Sound<SoundListInGame, InGameMusicMgr>();
			MissionsSetup.AddAll(new GameObject("Missions"));
			TrackScenes.InGame();
			TutorialScenes.AddIntroduction();
			RunScene.Build();
			PlatformSetup.AddRunSounds();
			new GameObject("GD_SyncManager").AddComponent<GD_SyncManager>();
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

		// Mob challenge test selector (after Startup, which holds the challenge service): picking a challenge plays it from Startup on.
		private static void BeldeToTestSelector()
		{
			GameObject testMobs = new GameObject("TestMobs");
			TestMobsBehaviour testMobsBehaviour = testMobs.AddComponent<TestMobsBehaviour>();
			GameObject selectorObject = new GameObject("BeldeToChallengeTestSelector");
			BeldeToChallengeTestSelectorForm selector = selectorObject.AddComponent<BeldeToChallengeTestSelectorForm>();
			selector.gs = new GUISkin();
			selector.testMobsBehavior = testMobsBehaviour;
			// Startup builds the objects it keeps across scenes again: those kept from the first start go with the selector.
			System.Collections.Generic.List<GameObject> destroyed = new System.Collections.Generic.List<GameObject> { selectorObject };
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
				if (t.parent == null && t.gameObject != testMobs && t.gameObject != selectorObject) destroyed.Add(t.gameObject);
			selector.gameObjectsToDestroyAfterSelection = destroyed.ToArray();
		}

		// Mob challenge admin console (after Startup, which holds the challenge service), with the GUI's skins for the icon picker.
		private static void BeldeToAdmin()
		{
			new GameObject("GUI3DResources").AddComponent<GUI3DGlobalParameters>();
			new GameObject("BeldeToMainForm").AddComponent<BeldeToMainForm>().gs = new GUISkin();
		}
	}
}
