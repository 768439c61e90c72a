using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives each run: resets every game system, tracks play and race time, and routes end-of-run and
/// pause screens by game mode.
/// </summary>
public class GameLogic : MonoBehaviorSingleton<GameLogic>
{
	public delegate void OnGameReset ();
	public OnGameReset OnResetEvent;
	
	/// <summary>
	/// Play time runs on real time, so Time.timeScale does not slow it; it stops only while
	/// PauseManager.Pause is set.
	/// </summary>
	private static float playTime = 0f;
	public static float PlayTime
	{
		get { return playTime; }
	}
	
	/// <summary>
	/// Race time is a separate clock that callers can hold even while the game itself is not
	/// paused.
	/// </summary>
	private static bool raceTimePaused = false;
	private static float raceTime = 0f;
	public static float RaceTime
	{
		get { return raceTime; }
	}
	public static bool RaceTimePaused
	{
		get { return raceTimePaused; }
	}
	
	public static bool Started { get; private set; } // true when the game has started and false otherwise (when in main menu).
	
	/// <summary>
	/// Holds at most the last 10 death scores, oldest first.
	/// </summary>
	private List<int> deathScores = new List<int>();
	
	private void Start()
	{
		Started = true;
		
		// Runs once when the game starts; the reset at the end of it counts as a new game.
		UnityEngine.Application.targetFrameRate = 60;
		UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		
		PlayerPrefsWrapper.SetString("SurvivalStartTime", System.DateTime.Now.ToString());

		Reset();
	}

	public void Reset()
	{
		bool newGame = true;
		Reset(newGame);
	}
	
	/**
	 * To be called when the game starts, to restart, to switch game modes, or to continue a VS-game.
	 */
	public void Reset(bool newGame)
	{
		// Stop data syncs while a race is in progress.
		if (MonoBehaviorSingleton<GD_SyncManager>.IsAvailable())
		{
			MonoBehaviorSingleton<GD_SyncManager>.Instance.SetEnable(false);
		}

		// The clocks are cleared here and again after OnResetEvent, so the many resets in between,
		// which can span frames of work, never count as play or race time.
		ResetPlayTime();
		ResetRaceTime();
		
		MonoBehaviorSingleton<LightningPool>.Instance.Reset();
		MonoBehaviorSingleton<FlashFX>.Instance.Reset();
		MonoBehaviorSingleton<LightingManager>.Instance.Reset();
		MonoBehaviorSingleton<FogShaderManager>.Instance.ResetFogSettings();
		MonoBehaviorSingleton<ParticleSystemManager>.Instance.Reset();
		
		// Note, when all customizable parts are turned off, ...
		// ... then the vehicles are re-instantiated on each reset, ...
		// ... which will enable them so that they can be seen in the editor.
		bool dirty = MonoBehaviorSingleton<AccessoryManager>.Instance.IsDirty();
		// Reloading vehicles is skipped unless accessories changed, because it costs several
		// frames.
		if (dirty)
		{
			// NOTE: Do not re-initialize these unless it's necessary, because it takes 8 frames.
			MonoBehaviorSingleton<VehicleFactory>.Instance.ReloadVehicles();
			MonoBehaviorSingleton<LightingManager>.Instance.ClearCharacterMaterials();
			MonoBehaviorSingleton<CharHelper>.Instance.Rebuild();
			MonoBehaviorSingletonGUI3D<AvatarHeadGUI>.Instance.Rebuild();
		}
		
		MonoBehaviorSingleton<DifficultyParameters>.Instance.Reset();
		MonoBehaviorSingleton<NpcManager>.Instance.Reset();
		MonoBehaviorSingleton<ReaperManager>.Instance.Reset();
		MonoBehaviorSingleton<WeatherManager>.Instance.Reset();
		MonoBehaviorSingleton<PowerUpManager>.Instance.Reset();
		MonoBehaviorSingleton<CameraWeatherEffects>.Instance.Reset();
		MonoBehaviorSingleton<MissionsManager>.Instance.SessionStarted();
		MonoBehaviorSingleton<MobMissionManager>.Instance.SessionStarted();
		MonoBehaviorSingleton<VersusManager>.Instance.SessionStarted();
		MonoBehaviorSingleton<BirdManager>.Instance.Reset();
		MonoBehaviorSingleton<AirThingsSpawnerManager>.Instance.Reset();
		CharHelper.GetAvatar().Reset(true, true);
		MonoBehaviorSingleton<InGameMusicMgr>.Instance.Reset();
		MonoBehaviorSingleton<TrackManager>.Instance.Reset();
		
		MonoBehaviorSingleton<ItemPlacerManager>.Instance.Reset();
		MonoBehaviorSingleton<DecorationManager>.Instance.Reset();
		
		// For Smile meter A/B test, ...
		// ... reset memory at this point to make room for Smile meter assets, ...
		// ... when switching between game modes in game.
		MemoryUtils.DoGC();
		
		// Runs after the track reset and the forced collection, so the player is placed on the
		// freshly built track.
		MonoBehaviorSingleton<TrackManager>.Instance.SetupPlayerPosition();
		
		MonoBehaviorSingleton<GhostRecorder>.Instance.Reset();
		MonoBehaviorSingleton<GhostManager>.Instance.Reset();
		MonoBehaviorSingletonGUI3D<LifeLostManager>.Instance.Reset();
		MonoBehaviorSingleton<SoundManager>.Instance.ResumeAllFx();
		
		// The mob description is shown only on the first mob reset per instance; the game stays
		// paused until that screen is left.
		if (GameModeManager.GetMode() == GameMode.Mob && mobDescriptionShown == false)
		{
			mobDescriptionShown = true;
			
			MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMobDescription", false);
		}
		
		MonoBehaviorSingleton<EarlyStartManager>.Instance.Reset();
		MonoBehaviorSingleton<ScreenSplatManager>.Instance.Reset();
		MonoBehaviorSingleton<AccessoryManager>.Instance.Unload();
		
		MonoBehaviorSingleton<IntroductionManager>.Instance.Reset();
		MonoBehaviorSingleton<SunCycleManager>.Instance.Reset();
		
		// Cleared after every system has read the start preferences for this run.
		LevelStartPreferences.ResetDirty();
		
		MonoBehaviorSingleton<IntroductionManager>.Instance.SetupIntroductionPlacement();

		// A continued versus game does not count as another play.
		if (newGame)
		{
			ConfigParams.Instance.IncrementPlaysCount();
		}
		
		if (null != OnResetEvent)
		{
			OnResetEvent();
		}
		
		ResetPlayTime();
		ResetRaceTime();	
		
		// Versus race time starts held; something else must call ResumeRaceTime when the race
		// begins.
		if (GameModeManager.IsAnyVersusMode())
		{
			PauseRaceTime();
		}
				
		// Consumables that influence game.
		if (GameMode.Normal == GameModeManager.GetMode())
		{
			ItemInfo currentHat = MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentHat();
			if (null != currentHat)
			{
				if (4207 == currentHat.Id)
				{
					// Range with int bounds excludes the upper bound, so this yields 1 to 10 and
					// values up to 3 give 3 in 10.
					int randNum = UnityEngine.Random.Range(1, 11);
					
					// 30% chance to get extra shield
					if (randNum <= 3)
					{
						CharHelper.GetAvatar().flags.usedShieldsSinceLastDead = 0;
					}
				}
				else if (4219 == currentHat.Id)
				{
					// Always grants an extra life
					CharHelper.GetAvatar().inventory.AddLife();
				}
			}
			
			// The snowboard bonus is checked whatever the hat is.
			currentHat = MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentSnowboard();
			if (null != currentHat && 4010 == currentHat.Id)
			{
				int randNum = UnityEngine.Random.Range(1, 11);
				
				// 30% chance to get a warp boost
				if (randNum <= 3)
				{
					CharHelper.GetAvatarFlags().WarpHit(CharHelper.GetAvatar().attributes.EarlyStartDuration, CharHelper.GetAvatar().attributes.EarlyStartSpeed, false);
				}
			}
		}
	}	
	
	static float lastPlayTimer = 0; 
	private static void ResetPlayTime()
	{
		playTime = 0f;
		lastPlayTimer = UnityEngine.Time.realtimeSinceStartup;
	}
	
	private static void UpdatePlayTime()
	{
		float currentTime = UnityEngine.Time.realtimeSinceStartup;
		// The stamp is moved on even while paused, so time spent paused is dropped rather than
		// added back after resuming.
		float deltaTime = currentTime - lastPlayTimer;
		lastPlayTimer = currentTime;
		if (PauseManager.Pause == false)
		{
			playTime += deltaTime;
		}
	}

	private static void ResetRaceTime()
	{
		raceTime = 0f;
		raceTimePaused = false;
	}
	
	public static void PauseRaceTime()
	{
		raceTimePaused = true;
	}
	
	public static void ResumeRaceTime()
	{
		raceTimePaused = false;
	}
	
	private static void UpdateRaceTime()
	{
		if (PauseManager.Pause == false && raceTimePaused == false)
		{
			// Counted in FixedUpdate with Time.deltaTime, so it advances by the fixed step each
			// physics tick and follows Time.timeScale.
			raceTime += UnityEngine.Time.deltaTime;
		}
	}
	
	public void Update()
	{
		UpdatePlayTime();
	}
	
	public void FixedUpdate()
	{
		UpdateRaceTime();
	}	

	private bool mobDescriptionShown;

	/// <summary>
	/// Starts the run with a warp boost and reports one use of item-2 to Umeng.
	/// </summary>
	public void EarlyStart()
	{
		CharHelper.GetAvatarFlags().WarpHit(CharHelper.GetAvatar().attributes.EarlyStartDuration, CharHelper.GetAvatar().attributes.EarlyStartSpeed, true);
		Umeng.GA.Use("item-2", 1, 9);		
	}
	
	public void Resurrect()
	{
		// Order matters: the lives are refilled and the pause lifted before the avatar switches to
		// respawning.
		MissionEventFactory.DispatchMissionEvent("resurrectused", 1);
		
		PlayerAvatar player = CharHelper.GetAvatar();
		PlayerInventory inventory = player.inventory as PlayerInventory;
		inventory.lives = player.inventory.GetMaxLives(); // restore life
		
		player.flags.resurrected = true; // used e.g. not to award score a second time the same run
			
		MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
		MonoBehaviorSingleton<SoundManager>.Instance.ResumeAllFx();

		player.avatarStateMachine.SwitchTo(ActionCode.RESPAWNING); // switch to regular play
		// The bonus is granted 5 seconds later, chosen from the resurrect cost read at that
		// moment.
		StartCoroutine(Waitmoment(player));
		
		MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ExecuteTransition("GoHud");
	}
	
	IEnumerator Waitmoment(PlayerAvatar player)
	{
		yield return new WaitForSeconds(5);
		// Costs 16, 64 and 128 each map to one bonus; any cost above 128 picks one of five at
		// random; other costs give nothing.
		if (CharHelper.GetAvatar().inventory.GetResurrectCost() == 16)
		{
			player.avatarStateMachine.SwitchTo(ActionCode.SNOWBALL_SLIDING);
		}
		else if (CharHelper.GetAvatar().inventory.GetResurrectCost() == 64)
		{
			player.EquipVehicle(VehicleType.Jetpack);
		}
		else if (CharHelper.GetAvatar().inventory.GetResurrectCost() == 128)
		{
			CharHelper.GetAvatarFlags().WarpHit(CharHelper.GetAvatar().attributes.EarlyStartDuration, CharHelper.GetAvatar().attributes.EarlyStartSpeed, false);
		}
		else if (CharHelper.GetAvatar().inventory.GetResurrectCost() > 128)
		{
			// Gives 1 to 5, one value per bonus, each with a 1 in 5 chance.
			int rand = UnityEngine.Random.Range(1, 6);
			
			if (rand == 1)
			{
				player.EquipVehicle(VehicleType.Jetpack);
			}
			else if (rand == 2)
			{
				player.avatarStateMachine.SwitchTo(ActionCode.SNOWBALL_SLIDING);
			}
			else if (rand == 3)
			{
				CharHelper.GetAvatarFlags().WarpHit(CharHelper.GetAvatar().attributes.EarlyStartDuration, CharHelper.GetAvatar().attributes.EarlyStartSpeed, false);
			}
			else if (rand == 4)
			{
				player.EquipVehicle(VehicleType.Snowmobile);
			}
			else if (rand == 5)
			{
				player.avatarStateMachine.SwitchTo(ActionCode.EQUIP_BIRD);
			}
		}
	}
	
	public void EndGame()
	{
		MonoBehaviorSingleton<SoundManager>.Instance.PauseAllFx();
		// Sound effects are paused before any end screen; Resurrect and Reset resume them.
		switch (GameModeManager.GetMode())
		{
			// Mob mode has no resurrect, so collected coins and bucks are credited right away.
			case GameMode.Mob:
				// Sync resources to client state, server and cross-platform storage.
				PlayerAccount.GameData.PlayerSoftCash += CharHelper.GetAvatarFlags().collectedCoins;
				PlayerAccount.GameData.PlayerHardCash += CharHelper.GetAvatarFlags().collectedBucks;
				
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMobResult", true);
				break;
			case GameMode.VersusSinglePlayer:
				// Even if crash, let the local player move on in the story.
				if (CharHelper.GetAvatarAlive() || MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusWon)
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusResult", true);
	
					if (MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusWon)
					{
						// Sending Level UMeng
						Umeng.GA.FinishLevel("level-" + MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusSinglePlayer.stageNumber);					
					}
					else
					{
						// Show Special Gift popup a little bit later (but only if it's found)
						StartCoroutine(ShowSpecialGiftPopup());					

						// Sending Level UMeng
						Umeng.GA.FailLevel("level-" + MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusSinglePlayer.stageNumber);
					}
				}
				else
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("HideHud", true);
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusTryAgain", true);
					
					// Sending Level UMeng
					Umeng.GA.FailLevel("level-" + MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusSinglePlayer.stageNumber);

					// Show Special Gift popup a little bit later (but only if it's found)
					StartCoroutine(ShowSpecialGiftPopup());
				}
				break;
			case GameMode.VersusMultiplayerSendMatch:
				// Don't implement resurrect for now for multiplayer.
				if (MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusWon)
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusMultiplayerSendMatch", true);
				}
				else
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusTryAgain", true);
				}
				
				// Don't send level finish/fail for now, users will be able to cheat, as multiple local matches can be sent in multiplayer.
				break;
			case GameMode.VersusMultiplayerReplyMatch:
				// Don't implement resurrect for now for multiplayer.
				if (MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusWon
					|| CharHelper.GetAvatarFlags().versusEndHitRaceTimeMs > 0
					|| MonoBehaviorSingleton<VersusManager>.Instance.CurrentVersusMultiplayer.matchData.GetReceiverRetriesLeft() == 0)
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusResult", true);
				}
				else
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusTryAgain", true);
				}

				// Don't send level finish/fail for now, users will be able to cheat, as multiple local matches can be sent in multiplayer.
				break;
			default:
				// Character 21 revives on its own up to 3 times; after that the normal resurrect
				// screen is shown.
				if (21 == MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentCharacter().Id
					&& 3 > CharHelper.GetAvatarFlags().numberOfUsedResurrects)
				{
					Resurrect();
				}
				else
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoResurrect", true);
				}
				break;
		}
		
		// Counted on every EndGame call, including the automatic revive.
		ConfigParams.Instance.IncrementDeathsCount();
		
		if ( MonoBehaviorSingleton<MissionsManager>.IsAvailable() )
		{
			MonoBehaviorSingleton<MissionsManager>.Instance.SaveMissionsStateToGameData();
		}
		VersusMatchListUpdater.TryToUpdateList();		
	}
	
	/// <summary>
	/// Waits 1 second so the popup appears after the result or try-again screen.
	/// </summary>
	private IEnumerator ShowSpecialGiftPopup()
	{
		yield return new WaitForSeconds(1);
		SpecialGiftManager.ShowPopup(null, GameMode.VersusSinglePlayer);
	}
	
	/// <summary>
	/// Final end of a normal run: credits the collected cash, then shows the mystery box choice or
	/// the result screen.
	/// </summary>
	public void EndGameNoResurrect()
	{
		if (GameDataBase<GameData>.Instance != null)
		{
			AvatarFlags flags = CharHelper.GetAvatarFlags();
			GameDataBase<GameData>.Instance.PlayerSoftCash += flags.collectedCoins;
			GameDataBase<GameData>.Instance.PlayerHardCash += flags.collectedBucks;
		}

		//Lets the player choose his prize
		if ( CharHelper.GetAvatarFlags().collectedMysteryBoxes > 0 )
		{
			MonoBehaviorSingleton<SoundManager>.Instance.PlayGui<SndIdInGame>(SndIdInGame.SND_PICKUP_MYSTERY_BOX);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMysteryBox", true);
		}
		else
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoResult", true);
		}
		CharHelper.GetAvatar().score.SaveScore();
	}
	
	public void OnDisable()
	{
		if (GameDataBase<GameData>.Instance != null)
		{
			GameDataBase<GameData>.Instance.Save();
		}
	}
	
	/// <summary>
	/// Losing focus and being sent to the background both try to pause, so a running game stops
	/// when the app is left.
	/// </summary>
	public void OnApplicationFocus( bool focus )
	{
		if (!focus)
		{
			TryToPause();
		}
	}

	private void OnApplicationPause( bool paused )
	{
		if (paused)
		{
			TryToPause();
		}
	}
	
	/// <summary>
	/// Tries to pause the game, returns true ONLY if game was really paused.
	/// </summary>
	/// <returns><c>true</c>, if pause succeeded, <c>false</c> otherwise.</returns>
	private bool TryToPause()
	{
		// Pause game when user is playing and is not in intro/tutorial/pause state.
		if (PauseManager.Pause == false
			&& CharHelper.GetAvatarAlive()
			&& MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive == false
			&& MonoBehaviorSingleton<IntroductionManager>.Instance.IsIntroductionActive() == false
			&& MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ActiveGUI == "Hud"
			&& GUI3DPopupManager.Instance.CurrentPopup == null)
		{
			Pause();
			return true;
		}
		
		return false;
	}
	
	public void Pause()
	{
		// A dead player is already on an end screen, so nothing is paused.
		if (CharHelper.GetAvatarAlive() == false)
		{
			return;
		}
		
		MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
		
		switch (GameModeManager.GetMode())
		{
			case GameMode.Mob:
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMobInGameMenu", false);
				break;
			case GameMode.VersusSinglePlayer:
			case GameMode.VersusMultiplayerSendMatch:
			case GameMode.VersusMultiplayerReplyMatch:
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusInGameMenu", false);
				break;
			default:
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoInGameMenu", false);
				break;
		}
	}
	
	public void RegisterDeathScore(int score)
	{
		deathScores.Add(score);
		
		// Drops the oldest entry to keep the list at 10; e.g. the 11th call removes the first
		// score.
		if(deathScores.Count > 10)
		{
			deathScores.RemoveAt(0);
		}
	}

/// <summary>
/// Returns the live list, not a copy; callers see later changes.
/// </summary>
public List<int> GetDeathScores()
	{
		return deathScores;
	}
}
