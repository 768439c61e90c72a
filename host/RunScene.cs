/*
 * Builds the objects a run needs in code, plus the character that stands in the main menu.
 * MenuPlayer gives that character a single model renderer, with a separate high quality material
 * beside it. Build goes in a fixed order: the run's managers, the player's rig, the difficulty
 * tables and the racer prefab, the camera and the sun, then the GUI root. The GUI root's states
 * and transitions are the targets its buttons fire by name. GameLogic comes last, and Unity runs
 * its Awake inside AddComponent, so every object above already exists when it wakes.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The run's part of the InGame scene: the managers a run resets, and the GUI with the HUD ("Hud": the resume countdown,
	/// the life-lost notice) and the pause menu ("InGameMenu": resume, restart, quit).
	/// </summary>
	public static class RunScene
	{
		/// <summary>
		/// The character standing in the main menu: its model's renderer, and the high quality material it takes at the HIGH
		/// and ULTRA quality settings.
		/// </summary>
		public static void MenuPlayer()
		{
			// The renderers array below holds only the renderer on the "Model" child, so that one
			// renderer is all the character exposes.
			GameObject player = new GameObject("MainMenuPlayer");
			MainMenuPlayer menuPlayer = player.AddComponent<MainMenuPlayer>();
			GameObject model = MenuScenes.Child(player, "Model", 0, 0);
			Renderer renderer = model.AddComponent<MeshRenderer>();
			// Only the renderer's shared material is set here; the high quality material is held
			// on the component and is not put on any renderer in this method.
			renderer.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Character" };
			menuPlayer.renderers = new Renderer[] { renderer };
			menuPlayer.highQualityMaterial = new Material(Shader.Find("Bumped Diffuse")) { name = "CharacterHighQuality" };
		}

		/// <summary>
		/// Unity runs each component's Awake inside AddComponent, and here fields are assigned
		/// after that call, so those Awakes run before the fields are set; only later calls such as
		/// Start see the wiring.
		/// </summary>
		public static void Build()
		{
			new GameObject("PauseManager").AddComponent<PauseManager>();
			new GameObject("LightningPool").AddComponent<LightningPool>();
			new GameObject("FlashFX").AddComponent<FlashFX>();
			new GameObject("AirThingsSpawnerManager").AddComponent<AirThingsSpawnerManager>();
			new GameObject("ScreenSplatManager").AddComponent<ScreenSplatManager>();

			GameObject player = new GameObject("Player");
			player.layer = 12;
			// The rider's volume (about 1 m wide and 2 m tall, standing on its origin) and the kinematic body that lets the
			// engine report its contacts.
			BoxCollider body = player.AddComponent<BoxCollider>();
			body.center = new Vector3(0f, 1f, 0f);
			body.size = new Vector3(1f, 2f, 1f);
			player.AddComponent<Rigidbody>().isKinematic = true;
			player.AddComponent<AvatarFlags>();
			player.AddComponent<AvatarAttributes>();
			// The avatar's fields (avatarGameObject, snowboard) are set further down, after its
			// Awake has already run.
			PlayerAvatar avatar = player.AddComponent<PlayerAvatar>();
			player.AddComponent<PlayerAvatarAnimation>();
			player.AddComponent<AvatarRagdoll>();
			GameObject model = new GameObject("Model");
			model.transform.parent = player.transform;
			avatar.avatarGameObject = model;
			GameObject hips = new GameObject("Character1_Hips");
			hips.transform.parent = model.transform;
			// The skeleton root is the Model transform itself, not the hips below it.
			avatar.avatarSkeletonRootTransform = model.transform;
			new GameObject("Character1_Spine").transform.parent = hips.transform;
			GameObject head = new GameObject("Character1_Head");
			// Transform.Find only sees children that already exist, so the spine must be created
			// first; otherwise Find returns null and the parent assignment throws.
			head.transform.parent = hips.transform.Find("Character1_Spine");
			// This Rigidbody is left non-kinematic, unlike the player's own body.
			head.AddComponent<Rigidbody>();
			foreach (string slot in new[] { "Hat", "Scarf" })
				new GameObject(slot).transform.parent = head.transform;
			GameObject snowboard = new GameObject("Snowboard");
			snowboard.transform.parent = model.transform;
			avatar.snowboard = snowboard;
			// Runs once the avatar's model, skeleton and snowboard are all wired.
			RunEffects.Player(avatar);

			new GameObject("CharHelper").AddComponent<CharHelper>().avatar = avatar;
			new GameObject("CharBuilder").AddComponent<CharBuilder>();
			new GameObject("AccessoryManager").AddComponent<AccessoryManager>();
			ReaperManager reaper = new GameObject("ReaperManager").AddComponent<ReaperManager>();
			// The reaper's transform is a new root object, not a child of the manager.
			reaper.reaper = new GameObject("Reaper").transform;
			// Kept so the HUD below can hand it the early start button.
			EarlyStartManager earlyStart = new GameObject("EarlyStartManager").AddComponent<EarlyStartManager>();

			// The run's mode (its features), its difficulty by distance, the mobs, and the racers.
			GameModeManager modes = new GameObject("GameModeManager").AddComponent<GameModeManager>();
			DifficultyParameters difficulty = new GameObject("DifficultyParameters").AddComponent<DifficultyParameters>();
			// Four stages of 500, 1000, 2000 and 1000; laid end to end they end at 500, 1500, 3500
			// and 4500. The first three ends match the normal, hard and nightmare starting
			// distances below. Each stage's probabilities for easy, normal, hard and nightmare add
			// up to 100, and the trap chance rises by 20 per stage, from 20 to 60.
			difficulty.difficultyProgression = new DifficultyProgression
			{
				difficultyByDistance = new[]
				{
					new DifficultyByDistance { length = 500, probabilityEasy = 100, maxWeatherLevel = 0 },
					new DifficultyByDistance { length = 1000, probabilityEasy = 50, probabilityNormal = 50, probabilityTraps = 20, maxWeatherLevel = 1 },
					new DifficultyByDistance { length = 2000, probabilityNormal = 50, probabilityHard = 50, probabilityTraps = 40, minWeatherLevel = 1, maxWeatherLevel = 3 },
					new DifficultyByDistance { length = 1000, probabilityHard = 50, probabilityNightmare = 50, probabilityTraps = 60, minWeatherLevel = 2 },
				}
			};
			// Each harder tier turns on everything the one before it does and adds one more
			// feature: double spear, then bomb carrier, then thrown items.
			difficulty.parametersByDifficulty = new ParametersByStartingDifficulty
			{
				easyParameters = new ParametersByDifficulty(),
				normalParameters = new ParametersByDifficulty { startingDistance = 500, enableNpcDoubleSpear = true },
				hardParameters = new ParametersByDifficulty { startingDistance = 1500, enableNpcDoubleSpear = true, enableNpcBombCarrier = true },
				nightmareParameters = new ParametersByDifficulty { startingDistance = 3500, enableNpcDoubleSpear = true, enableNpcBombCarrier = true, carrierThrowItems = true },
			};
			new GameObject("MobMissionManager").AddComponent<MobMissionManager>();
			// The pool gets one prefab, which the callback builds as a racer.
			new GameObject("NpcPool").AddComponent<NpcPool>().npcPrefabs = new[] { Resources.RegisterPrefab("Npcs/Eskimo", npc =>
			{
				npc.AddComponent<AvatarFlags>();
				// A racer rides slower than the player, who catches up with it.
				npc.AddComponent<AvatarAttributes>().MaxSpeed = 15f;
				NpcAvatar racer = npc.AddComponent<NpcAvatar>();
				racer.npcType = NpcType.Eskimo;
				// The trigger repeats the player's box (centre y 1, size 1 x 2 x 1), but as a
				// trigger, so it reports overlaps without blocking.
				GameObject trigger = MenuScenes.Child(npc, "Trigger", 0, 0);
				BoxCollider volume = trigger.AddComponent<BoxCollider>();
				volume.center = new Vector3(0f, 1f, 0f);
				volume.size = new Vector3(1f, 2f, 1f);
				volume.isTrigger = true;
				// Links the trigger back to its racer, so an overlap can reach the NpcAvatar.
				trigger.AddComponent<NpcTrigger>().avatar = racer;
			}) };
			new GameObject("NpcManager").AddComponent<NpcManager>();

			// The camera that follows the player (with its weather effects), the fog, and the sun's cycle by difficulty.
			GameObject cameraObject = new GameObject("Main Camera");
			// The tag is what makes Camera.main return this camera.
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<Camera>();
			cameraObject.AddComponent<Skybox>();
			CameraFollowPlayer follow = cameraObject.AddComponent<CameraFollowPlayer>();
			follow.skyboxHighQuality = new Material((Shader)null) { name = "SkyboxHigh" };
			follow.skyboxLowQuality = new Material((Shader)null) { name = "SkyboxLow" };
			// The curve rises from 0 at time 0 to 1 at time 0.5 and falls back to 0 at time 1.
			follow.parabolicRespawnCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
			CameraWeatherEffects weatherEffects = cameraObject.AddComponent<CameraWeatherEffects>();
			weatherEffects.blizzard = MenuScenes.Child(cameraObject, "Blizzard", 0, 0).AddComponent<BlizzardParticles>();
			weatherEffects.snowfall = MenuScenes.Child(cameraObject, "Snowfall", 0, 0).AddComponent<SnowfallBehaviour>();
			// Snow, ashes and rain are three particle systems on children of the Snowfall object,
			// each held by its own field.
			weatherEffects.snowfall.snowfall = MenuScenes.Child(weatherEffects.snowfall.gameObject, "Snow", 0, 0).AddComponent<ParticleSystem>();
			weatherEffects.snowfall.ashes = MenuScenes.Child(weatherEffects.snowfall.gameObject, "Ashes", 0, 0).AddComponent<ParticleSystem>();
			weatherEffects.snowfall.rainfall = MenuScenes.Child(weatherEffects.snowfall.gameObject, "Rain", 0, 0).AddComponent<ParticleSystem>();
			RunEffects.Camera(cameraObject);
			FogShaderManager fog = new GameObject("FogShaderManager").AddComponent<FogShaderManager>();
			// Both material arrays are empty and of equal length.
			fog.originalMaterialArray = new Material[0];
			fog.fogMaterialArray = new Material[0];
			SunCycleManager sunCycle = new GameObject("SunCycleManager").AddComponent<SunCycleManager>();
			sunCycle.sunLight = MenuScenes.Child(sunCycle.gameObject, "SunLight", 0, 0).AddComponent<Light>();
			sunCycle.sun = MenuScenes.Child(sunCycle.gameObject, "Sun", 0, 0).transform;
			sunCycle.sun.gameObject.AddComponent<LensFlare>();
			sunCycle.sunMaterial = new Material((Shader)null) { name = "Sun" };
			// The interpolation curve is a straight line from (0, 0) to (1, 1).
			sunCycle.interpolationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			// One entry per difficulty; the vertical angle drops 40, 25, 10, -10 as difficulty
			// rises, and hard and nightmare turn the colours gray.
			sunCycle.parameters = new[]
			{
				new SunCycleManager.ParametersByDifficulty { difficulty = DifficultyType.Easy, tintColor = Color.white, sunColor = Color.white, verticalAngle = 40f },
				new SunCycleManager.ParametersByDifficulty { difficulty = DifficultyType.Normal, tintColor = Color.white, sunColor = Color.white, verticalAngle = 25f },
				new SunCycleManager.ParametersByDifficulty { difficulty = DifficultyType.Hard, tintColor = Color.gray, sunColor = Color.gray, verticalAngle = 10f },
				new SunCycleManager.ParametersByDifficulty { difficulty = DifficultyType.Nightmare, tintColor = Color.gray, sunColor = Color.gray, verticalAngle = -10f },
			};

			GameObject root = MenuScenes.Root("Hud");
			GUI3DTransitionManager flow = MenuScenes.Transitions(root);
			// A state and the screen it shows share one name, which is the name the transitions
			// below target.
			flow.States.Add(MenuScenes.State("Hud", "Hud"));
			flow.States.Add(MenuScenes.State("InGameMenu", "InGameMenu"));
			flow.Transitions.Add(MenuScenes.Move("", "GoHud", "Hud"));
			flow.Transitions.Add(MenuScenes.Move("", "GoInGameMenu", "InGameMenu"));
			// "LoadInGame" reloads this same scene; "LoadMainMenu" leaves for the menu scene that
			// Loader names.
			flow.Transitions.Add(MenuScenes.LoadScene("", "LoadInGame", "InGame"));
			flow.Transitions.Add(MenuScenes.LoadScene("", "LoadMainMenu", Loader.GetMainMenuLevelName()));

			GameObject hud = MenuScenes.Screen(root, "Hud");
			ResumeCountDownGUI countDown = MenuScenes.Child(hud, "ResumeCountDown", 0, 0).AddComponent<ResumeCountDownGUI>();
			countDown.Counter = MenuScenes.Text(countDown.gameObject, "Counter", "", 480, 320);
			// The countdown text starts inactive.
			countDown.Counter.gameObject.SetActive(false);
			LifeLostManager lifeLost = MenuScenes.Child(hud, "LifeLost", 0, 0).AddComponent<LifeLostManager>();
			lifeLost.notice = MenuScenes.Child(lifeLost.gameObject, "LifeLostNotice", 0, 0);
			lifeLost.livesText = MenuScenes.Text(lifeLost.notice, "Lives", "", 480, 400);
			// The life-lost notice, with its lives text, also starts inactive.
			lifeLost.notice.SetActive(false);
			MenuScenes.Child(hud, "AvatarHead", 0, 0).AddComponent<AvatarHeadGUI>().headIcon = MenuScenes.Child(hud, "HeadIcon", 60, 580).AddComponent<GUI3DObject>();
			earlyStart.button = MenuScenes.Button(hud, "EarlyStartButton", "Early start", 480, 120, "");
			// Each mode button's GameObject is stored on the GameModeManager, and its behaviour is
			// added to that same object.
			modes.safetySpringBtn = MenuScenes.Button(hud, "SafetySpringButton", "Springs", 880, 300, "").gameObject;
			modes.safetySpringBtn.AddComponent<SafetySpringBtn>();
			modes.shieldBtn = MenuScenes.Button(hud, "ShieldButton", "Shield", 880, 380, "").gameObject;
			modes.shieldBtn.AddComponent<ShieldBtn>();
			modes.snowBallBtn = MenuScenes.Button(hud, "SnowBallButton", "Snowball", 880, 220, "").gameObject;
			modes.snowBallBtn.AddComponent<SnowBallBtn>();
			// Both calls add their pieces to the HUD screen built above.
			MobScreens.AddInGame(root, hud);
			ResultScreens.AddHud(hud, modes);

			// The resurrect offer at the end of a run (GameLogic.EndGame: "GoResurrect").
			flow.States.Add(MenuScenes.State("Resurrect", "Resurrect"));
			// The resurrect state is added after the HUD and menu states, on the same transition
			// manager.
			flow.Transitions.Add(MenuScenes.Move("", "GoResurrect", "Resurrect"));
			GameObject resurrectScreen = MenuScenes.Screen(root, "Resurrect");
			ResurrectGUI resurrect = resurrectScreen.AddComponent<ResurrectGUI>();
			resurrect.Button = MenuScenes.Button(resurrectScreen, "ResurrectButton", "Resurrect", 480, 320, "");
			resurrect.ClickToContinue = MenuScenes.Button(resurrectScreen, "ClickToContinue", "Continue", 480, 150, "");
			resurrect.ResurrectCost = MenuScenes.Text(resurrectScreen, "ResurrectCost", "", 480, 400);
			resurrect.ResurrectGift = MenuScenes.Text(resurrectScreen, "ResurrectGift", "", 480, 250);
			// The time bar is the offer's only progress bar.
			resurrect.TimeBar = MenuScenes.Child(resurrectScreen, "TimeBar", 480, 460).AddComponent<GUI3DProgressBar>();

			GameObject menu = MenuScenes.Screen(root, "InGameMenu");
			// Resume fires no transition; Restart fires "GoHud" and Quit fires "LoadMainMenu",
			// both declared above.
			MenuScenes.Button(menu, "ResumeButton", "Resume", 480, 400, "").gameObject.AddComponent<ResumeGameButton>();
			MenuScenes.Button(menu, "RestartButton", "Restart", 480, 300, "GoHud").gameObject.AddComponent<ResetButton>();
			MenuScenes.Button(menu, "QuitButton", "Quit", 480, 200, "LoadMainMenu").gameObject.AddComponent<MainMenuButton>();

			GameObject popups = MenuScenes.Popups(root);
			GUI3DPopup exit = MenuScenes.Popup(popups, "ExitGame");
			// The exit popup's Yes and No buttons fire no transition by name.
			exit.TextField.Text = "Back to the main menu?";
			exit.OkButton = MenuScenes.Button(exit.gameObject, "YesButton", "Yes", 380, 200, "");
			exit.CancelButton = MenuScenes.Button(exit.gameObject, "NoButton", "No", 580, 200, "");
			TutorialScenes.AddInGame(root);
			// The end of the run (result, missions complete, incentives) and the versus race's screens on the same root.
			MissionsScreens.AddInGame(root, popups);
			ResultScreens.AddInGame(root, popups);
			VersusSetup.AddInGame(root);
			ShopScreens.AddInGame(popups);
			RunEffects.Screens(root, popups);
			// Called once every screen and popup has been added to the root.
			MenuScenes.Finish(root);

			// Added last, so its Awake runs after every manager, the player and the GUI exist.
			new GameObject("GameLogic").AddComponent<GameLogic>();
		}
	}
}
