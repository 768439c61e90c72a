using UnityEngine;

namespace Host
{
	/// <summary>
	/// The versus scene objects: the versus races and the match manager (Startup, kept across scenes), the versus screens
	/// of the main menu, and the race's managers and HUD in game.
	/// </summary>
	public static class VersusSetup
	{
		/// <summary>
		/// Startup: the match manager beside the server settings (it keeps itself across scenes), and the races, kept across
		/// scenes too, so the race chosen in the menu (LevelStartPreferences) is the one the game runs. Stages 1-3 run on
		/// straight 150 m pieces for 1050 m (their recordings, Resources "GhostRecordings/versusN", are written for that).
		/// </summary>
		public static void AddStartup(GameObject garvaRo)
		{
			garvaRo.AddComponent<VersusMatchDataManager>();

			GameObject races = new GameObject("VersusList");
			Object.DontDestroyOnLoad(races);
			VersusListManager list = races.AddComponent<VersusListManager>();
			list.singlePlayerVersus = new[]
			{
				Stage(races, "versus1", 1, 0, RewardsManager.RewardType.Skullies, 500,
					Rider(2, 4000, 0, RubberBandingSpeed.SLOW, RubberBandingSpeed.NORMAL)),
				Stage(races, "versus2", 2, 2, RewardsManager.RewardType.Bucks, 3,
					Rider(4, 4000, 4201, RubberBandingSpeed.NORMAL, RubberBandingSpeed.NORMAL),
					Rider(5, 4010, 0, RubberBandingSpeed.SLOW, RubberBandingSpeed.FAST)),
				Stage(races, "versus3", 3, 4, RewardsManager.RewardType.Skullies, 2000,
					Rider(6, 4010, 4207, RubberBandingSpeed.NORMAL, RubberBandingSpeed.FAST),
					Rider(7, 4017, 0, RubberBandingSpeed.FAST, RubberBandingSpeed.FAST),
					Rider(2, 4000, 4219, RubberBandingSpeed.NORMAL, RubberBandingSpeed.VERY_FAST)),
			};
			list.multiplayerVersus = new[]
			{
				Race(races, "versus31", DifficultyType.Easy),
				Race(races, "versus32", DifficultyType.Normal),
				Race(races, "versus33", DifficultyType.Hard),
			};
		}

		/// <summary>
		/// Main menu: the single-player stage screen ("Versus", from the menu by "GoVersus", back by "Back"), the popups the
		/// versus incentives and screens open, the list's refresher and the reply retrier.
		/// </summary>
		public static void AddMainMenu(GameObject root, GameObject menu, GameObject popups)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("Versus", "Versus"));
			flow.Transitions.Add(MenuScenes.Move("", "GoVersus", "Versus"));
			flow.Transitions.Add(MenuScenes.Move("Versus", "Back", Loader.GetMainMenuLevelName()));
			MenuScenes.Button(menu, "VersusButton", "Versus", 720, 400, "GoVersus");

			GameObject screen = MenuScenes.Screen(root, "Versus");
			VersusSinglePlayerGUI stages = screen.AddComponent<VersusSinglePlayerGUI>();
			stages.gui3d = screen.GetComponent<GUI3D>();
			stages.ghosts1 = Images(screen, "Ghost1of", 1);
			stages.ghosts2 = Images(screen, "Ghost2of", 2);
			stages.ghosts3 = Images(screen, "Ghost3of", 3);
			stages.weather = MenuScenes.Child(screen, "Weather", 200, 300);
			stages.weatherIcon = stages.weather.AddComponent<GUI3DObject>();
			stages.vehicle = MenuScenes.Child(screen, "Vehicle", 300, 300);
			stages.vehicleIcon = stages.vehicle.AddComponent<GUI3DObject>();
			stages.versusreward = MenuScenes.Child(screen, "Reward", 700, 300).AddComponent<GUI3DObject>();
			// The prize's icon and text are in "Reward", which the component hides for a stage already won.
			stages.VersusRewardIcon = MenuScenes.Child(stages.versusreward.gameObject, "RewardIcon", 650, 300).AddComponent<GUI3DObject>();
			stages.VersusReward = MenuScenes.Text(stages.versusreward.gameObject, "RewardText", "", 760, 300);
			stages.stageText = MenuScenes.Text(screen, "StageText", "", 480, 560);
			stages.requirementsText = MenuScenes.Text(screen, "RequirementsText", "", 480, 240);
			stages.prevStageButton = MenuScenes.Button(screen, "PrevStageButton", "<", 120, 400, "");
			stages.nextStageButton = MenuScenes.Button(screen, "NextStageButton", ">", 840, 400, "");
			stages.raceButton = MenuScenes.Button(screen, "RaceButton", "Race", 480, 150, "");
			stages.raceDisabledButton = MenuScenes.Button(screen, "RaceDisabledButton", "Locked", 480, 150, "");
			MenuScenes.Button(screen, "BackButton", "Back", 800, 80, "Back");

			// The multiplayer screen, from the stage screen ("GoVersusMultiplayer"): its controls say "coming soon".
			flow.States.Add(MenuScenes.State("VersusMultiplayer", "VersusMultiplayer"));
			flow.Transitions.Add(MenuScenes.Move("Versus", "GoVersusMultiplayer", "VersusMultiplayer"));
			flow.Transitions.Add(MenuScenes.Move("VersusMultiplayer", "Back", "Versus"));
			MenuScenes.Button(screen, "MultiplayerButton", "Friends", 160, 80, "GoVersusMultiplayer");
			GameObject friends = MenuScenes.Screen(root, "VersusMultiplayer");
			VersusMultiplayerGUI match = friends.AddComponent<VersusMultiplayerGUI>();
			match.gui3d = friends.GetComponent<GUI3D>();
			match.friendSelector = MenuScenes.Button(friends, "FriendSelector", "Friend", 480, 480, "");
			match.friendDataLoader = match.friendSelector.gameObject.AddComponent<SocialFriendDataLoader>();
			match.buttonEasy = MenuScenes.Button(friends, "EasyButton", "Easy", 280, 360, "");
			match.buttonNormal = MenuScenes.Button(friends, "NormalButton", "Normal", 480, 360, "");
			match.buttonHard = MenuScenes.Button(friends, "HardButton", "Hard", 680, 360, "");
			match.buttonSnowboard = MenuScenes.Button(friends, "SnowboardButton", "Snowboard", 280, 260, "");
			match.buttonSnowmobile = MenuScenes.Button(friends, "SnowmobileButton", "Snowmobile", 480, 260, "");
			match.buttonJetpack = MenuScenes.Button(friends, "JetpackButton", "Jetpack", 680, 260, "");
			match.buttonRace = MenuScenes.Button(friends, "MatchRaceButton", "Race", 480, 150, "");
			match.comingSoon = MenuScenes.Button(friends, "ComingSoonButton", "Coming soon", 480, 150, "");
			MenuScenes.Button(friends, "BackButton", "Back", 800, 80, "Back");
			AddMatchIcons(screen, friends);

			YesNo(popups, "VersusSinglePlayerRequirements");
			YesNo(popups, "SocialLogin").gameObject.AddComponent<SocialLoginPopup>();
			YesNo(popups, "VersusPendingMatchAvailable").gameObject.AddComponent<VersusPendingMatchAvailablePopup>();
			GUI3DPopup finished = MenuScenes.Popup(popups, "VersusFinishedMatch");
			finished.OkButton = MenuScenes.Button(finished.gameObject, "OkButton", "OK", 480, 120, "");
			VersusFinishedMatchGUI result = finished.gameObject.AddComponent<VersusFinishedMatchGUI>();
			result.bragButton = MenuScenes.Button(finished.gameObject, "BragButton", "Brag", 620, 120, "");
			result.friendDataLoader = MenuScenes.Child(finished.gameObject, "Friend", 300, 380).AddComponent<SocialFriendDataLoader>();
			result.friendTime = MenuScenes.Text(finished.gameObject, "FriendTime", "", 300, 320);
			result.friendTries = MenuScenes.Text(finished.gameObject, "FriendTries", "", 300, 280);
			result.playerDataLoader = MenuScenes.Child(finished.gameObject, "Player", 660, 380).AddComponent<SocialFriendDataLoader>();
			result.playerTime = MenuScenes.Text(finished.gameObject, "PlayerTime", "", 660, 320);
			result.playerTries = MenuScenes.Text(finished.gameObject, "PlayerTries", "", 660, 280);
			result.youWon = MenuScenes.Text(finished.gameObject, "YouWon", "You won!", 480, 420);
			result.youLost = MenuScenes.Text(finished.gameObject, "YouLost", "You lost", 480, 420);

			GameObject matches = new GameObject("VersusMatches");
			matches.AddComponent<VersusMatchListUpdater>();
			matches.AddComponent<VersusMatchReplyRetrier>();
		}

		/// <summary>
		/// The multiplayer matches' signs on the versus screens (each hides itself while multiplayer is off): on the stage
		/// screen, the count of matches waiting for the player by the friends button and the pending matches button; on the
		/// friends' screen, the free matches left today (or the gem a match costs) by the race button.
		/// </summary>
		private static void AddMatchIcons(GameObject stages, GameObject friends)
		{
			VersusMultiplayerNotificationsIcon waiting = MenuScenes.Child(stages, "MatchesWaiting", 0, 0).AddComponent<VersusMultiplayerNotificationsIcon>();
			waiting.gui3d = stages.GetComponent<GUI3D>();
			waiting.icon = MenuScenes.Child(waiting.gameObject, "MatchesWaitingIcon", 240, 110).AddComponent<GUI3DObject>();
			waiting.counter = MenuScenes.Text(waiting.icon.gameObject, "MatchesWaitingCount", "", 240, 110);
			GUI3DButton pending = MenuScenes.Button(stages, "PendingMatchesButton", "Matches", 160, 160, "");
			pending.gameObject.AddComponent<VersusPendingMatchesButton>().button = pending;

			VersusMultiplayerFreeMatchesAvailableIcon free = MenuScenes.Child(friends, "FreeMatches", 0, 0).AddComponent<VersusMultiplayerFreeMatchesAvailableIcon>();
			free.gui3d = friends.GetComponent<GUI3D>();
			free.frame = MenuScenes.Child(free.gameObject, "FreeMatchesFrame", 600, 150).AddComponent<GUI3DFrame>();
			free.counter = MenuScenes.Text(free.frame.gameObject, "FreeMatchesCount", "", 600, 150);
			free.gemIcon = MenuScenes.Child(free.frame.gameObject, "FreeMatchesGem", 600, 150).AddComponent<GUI3DObject>();
		}

		/// <summary>
		/// In game: the race (VersusManager), its ghosts (GhostManager: three places beside the player, the rubber-banding
		/// speeds, the arrow over each ghost) and the recorder of the player's run; on the HUD (the GUI root, in state "Hud"),
		/// the start lights and the race's position bar, and the screens GameLogic.EndGame goes to after a race: the result
		/// ("GoVersusResult"), try again ("GoVersusTryAgain": a retry runs the race again) and the sent match
		/// ("GoVersusMultiplayerSendMatch"), each with a way back to the menu.
		/// </summary>
		public static void AddInGame(GameObject hud)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(hud);
			foreach (string name in new[] { "VersusResult", "VersusTryAgain", "VersusMultiplayerSendMatch" })
			{
				flow.States.Add(MenuScenes.State(name, name));
				flow.Transitions.Add(MenuScenes.Move("", "Go" + name, name));
				flow.Transitions.Add(MenuScenes.Move(name, "GoHud", "Hud"));
				GameObject screen = MenuScenes.Screen(hud, name);
				MenuScenes.Button(screen, "MainMenuButton", "Main menu", 600, 150, "LoadMainMenu");
				if (name == "VersusTryAgain")
				{
					MenuScenes.Button(screen, "RetryButton", "Retry", 360, 150, "GoHud").gameObject.AddComponent<ResetButton>();
				}
			}
			flow.Transitions.Add(MenuScenes.Move("", "HideHud", "Hud"));
			flow.Transitions.Add(MenuScenes.LoadScene("", "LoadMainMenu", Loader.GetMainMenuLevelName()));
			flow.Transitions.Add(MenuScenes.LoadScene("", "LoadInGame", "InGame"));
			AddPauseMenu(hud);

			GameObject versus = new GameObject("Versus");
			versus.AddComponent<VersusManager>();
			versus.AddComponent<GhostRecorder>();
			GhostManager ghosts = versus.AddComponent<GhostManager>();
			ghosts.startPositionOffsets = new[] { new Vector3(-2f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 0f, -3f) };
			ghosts.ghostSpeedVerySlow = Speed(0.8f);
			ghosts.ghostSpeedSlow = Speed(0.9f);
			ghosts.ghostSpeedNormal = Speed(1f);
			ghosts.ghostSpeedFast = Speed(1.1f);
			ghosts.ghostSpeedVeryFast = Speed(1.2f);
			ghosts.ghostArrowPrefab = Resources.RegisterPrefab("Versus/GhostArrow", arrow =>
			{
				GameObject model = new GameObject("Model");
				model.transform.parent = arrow.transform;
				arrow.AddComponent<GhostArrow>().model = model;
			});

			GameObject lights = MenuScenes.Child(hud, "VersusSemaphore", 480, 500);
			VersusSemaphoreGUI semaphore = lights.AddComponent<VersusSemaphoreGUI>();
			semaphore.transition = lights.AddComponent<GUI3DTransition>();
			semaphore.redLights = Lights(lights, "Red");
			semaphore.yellowLights = Lights(lights, "Yellow");
			semaphore.greenLights = Lights(lights, "Green");

			GameObject bar = MenuScenes.Child(hud, "VersusPositions", 480, 600);
			bar.AddComponent<GUI3DTransition>();
			VersusPositionsGUI positions = bar.AddComponent<VersusPositionsGUI>();
			positions.halfWidth = 300f;
			positions.player = MenuScenes.Child(bar, "Player", 480, 600).AddComponent<GUI3DObject>();
			positions.ghost1 = MenuScenes.Child(bar, "Ghost1", 480, 600).AddComponent<GUI3DObject>();
			positions.ghost2 = MenuScenes.Child(bar, "Ghost2", 480, 600).AddComponent<GUI3DObject>();
			positions.ghost3 = MenuScenes.Child(bar, "Ghost3", 480, 600).AddComponent<GUI3DObject>();
		}

		/// <summary>
		/// The race's pause menu ("VersusInGameMenu", from the HUD by "GoVersusInGameMenu", which GameLogic.Pause runs in a
		/// race): resume (with the HUD's countdown), restart and quit, as the run's own pause menu.
		/// </summary>
		private static void AddPauseMenu(GameObject root)
		{
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			flow.States.Add(MenuScenes.State("VersusInGameMenu", "VersusInGameMenu"));
			flow.Transitions.Add(MenuScenes.Move("", "GoVersusInGameMenu", "VersusInGameMenu"));
			GameObject menu = MenuScenes.Screen(root, "VersusInGameMenu");
			MenuScenes.Button(menu, "VersusResumeButton", "Resume", 480, 400, "").gameObject.AddComponent<ResumeGameBackButton>();
			MenuScenes.Button(menu, "VersusRestartButton", "Restart", 480, 300, "GoHud").gameObject.AddComponent<ResetButton>();
			MenuScenes.Button(menu, "VersusQuitButton", "Quit", 480, 200, "LoadMainMenu").gameObject.AddComponent<MainMenuButton>();
		}

		private static VersusSinglePlayerData Stage(GameObject parent, string id, int number, int level, RewardsManager.RewardType reward, int amount, params GhostAvatarDescription[] riders)
		{
			VersusSinglePlayerData stage = Versus<VersusSinglePlayerData>(parent, id, number);
			stage.stageNumber = number;
			stage.requirements.requirement = VersusRequirementType.PlayerLevel;
			stage.requirements.value = level;
			stage.reward1.rewardType = reward;
			stage.reward1.amount = amount;
			stage.ghosts = riders;
			return stage;
		}

		private static VersusMultiplayerData Race(GameObject parent, string id, DifficultyType difficulty)
		{
			VersusMultiplayerData race = Versus<VersusMultiplayerData>(parent, id, 30 + (int)difficulty);
			race.difficulty = difficulty;
			return race;
		}

		/// <summary>
		/// A race on the start piece, straight 150 m pieces for 1050 m, and the finish piece, with traps past 300 m; on the board, no weather.
		/// </summary>
		private static T Versus<T>(GameObject parent, string id, int seed) where T : VersusData
		{
			GameObject go = new GameObject(id);
			go.transform.parent = parent.transform;
			T versus = go.AddComponent<T>();
			versus.id = id;
			versus.requirements = new VersusRequirementsData();
			versus.reward1 = new VersusRewardData();
			versus.reward2 = new VersusRewardData();
			versus.track = new VersusTrackData();
			versus.track.chunksIds = new[] { "VersusStart", "VersusEnd", "VersusStraight1" };
			versus.track.seed = seed;
			versus.track.length = 1050;
			versus.track.itemsIds = new string[0];
			versus.track.itemsTrackBundlesIds = new[] { "JawAndWeapon" };
			versus.track.itemsCaveWallBundlesIds = new string[0];
			versus.track.itemsCaveCeilingBundlesIds = new string[0];
			versus.boundaryMarkersPlacer = new VersusBoundaryMarkersPlacerData();
			versus.trapsPlacer = new VersusTrapsPlacerData();
			versus.trapsBundlePlacerTrack = new VersusTrapsBundlePlacerTrackData();
			versus.trapsBundlePacerCaveWall = new VersusTrapsBundlePlacerCaveWallData();
			versus.trapsBundlePacerCaveCeiling = new VersusTrapsBundlePlacerCaveCeilingData();
			versus.nitrosPlacer = new VersusNitrosPlacerData();
			return versus;
		}

		private static GhostAvatarDescription Rider(int character, int snowboard, int hat, RubberBandingSpeed behind, RubberBandingSpeed ahead)
		{
			GhostAvatarDescription rider = new GhostAvatarDescription();
			rider.characterId = character;
			rider.snowboard = snowboard;
			rider.hat = hat;
			rider.speedBehindPlayer = behind;
			rider.speedAheadPlayer = ahead;
			return rider;
		}

		/// <summary>
		/// The rubber-banding set with every speed multiplier scaled.
		/// </summary>
		private static GhostAvatarRubberBandingParameters Speed(float scale)
		{
			GhostAvatarRubberBandingParameters p = new GhostAvatarRubberBandingParameters();
			p.farAheadSpeedMultiplier *= scale;
			p.nearAheadSpeedMultiplier *= scale;
			p.closeAheadSpeedMultiplier *= scale;
			p.closeBehindSpeedMultiplier *= scale;
			p.nearBehindSpeedMultiplier *= scale;
			p.farBehindSpeedMultiplier *= scale;
			p.startupSpeedMultiplier *= scale;
			return p;
		}

		private static GUI3DObject[] Images(GameObject screen, string name, int count)
		{
			GUI3DObject[] images = new GUI3DObject[count];
			for (int i = 0; i < count; i++)
				images[i] = MenuScenes.Child(screen, name + count + "_" + (i + 1), 300 + i * 180, 420).AddComponent<GUI3DObject>();
			return images;
		}

		private static GameObject[] Lights(GameObject parent, string color)
		{
			GameObject[] lights = new GameObject[5];
			for (int i = 0; i < 5; i++)
				lights[i] = MenuScenes.Child(parent, color + (i + 1), 400 + i * 40, 500);
			return lights;
		}

		private static GUI3DPopup YesNo(GameObject popups, string name)
		{
			GUI3DPopup popup = MenuScenes.Popup(popups, name);
			popup.OkButton = MenuScenes.Button(popup.gameObject, "YesButton", "Yes", 380, 200, "");
			popup.CancelButton = MenuScenes.Button(popup.gameObject, "NoButton", "No", 580, 200, "");
			return popup;
		}
	}
}
