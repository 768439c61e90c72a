/*
 * Stores the game mode read from LevelStartPreferences and turns it into a fixed set of feature
 * switches that other code queries through static methods. Initialize copies the mode, then
 * InitMode calls one of three setup methods, each of which only switches flags on in a bool array
 * indexed by the Feature enum. The versus setup also hides three assigned button objects. Every
 * static getter goes through Instance, so the singleton must be available and initialized before
 * any of them is called.
 */
using UnityEngine;

/// <summary>
/// Singleton that's in charge of remembering and defining the differences between game modes.
/// Should in the future also take care of loading resources and instantiating objects that ...
/// ... are only used in a specific game mode.
/// </summary>
public class GameModeManager : MonoBehaviorSingleton<GameModeManager>
{
	/// <summary>
	/// Set only in Initialize, from LevelStartPreferences; GetMode and IsAnyVersusMode return it or
	/// compare against it.
	/// </summary>
	private GameMode mode;
	/// <summary>
	/// Each member is an index into features. SIZE must stay last, because its value is the array
	/// length and counts every member above it, so a new feature belongs above SIZE.
	/// </summary>
	private enum Feature
	{
		ALLOW_RESURRECT,
		ALLOW_CONSUMABLES,
		ALLOW_CREATE_NPCS,
		ALLOW_REAPER,
		
		SHOW_DIFFICULTY_HINT,
		SHOW_FRIEND_HIGHSCORE,
		SHOW_SCORE,
		SHOW_INTRODUCTION,
		SHOW_ADRENALINE_BAR,
		SHOW_BONUS_NOTIFICATIONS,
		SHOW_SKULLIES,
		SHOW_CONSUMABLES,
		SHOW_VEHICLE_FUEL,
		
		ALLOW_ITEM_PORTAL,
		ALLOW_ITEM_MYSTERY_BOX,
		ALLOW_ITEM_BUCK,
		ALLOW_ITEM_SHIELD,
		ALLOW_ITEM_LIFE,
		ALLOW_ITEM_TREASURE,
		ALLOW_ITEM_POINTS,
		ALLOW_ITEM_WARP,
		
		ALLOW_VEHICLES,
		ALLOW_FLYING_BIRDS,
		ALLOW_WEATHERS,
		ALLOW_MISSIONS,
		
		ALLOW_AUTOMATIC_DECORATIONS,
		ALLOW_AUTOMATIC_BREAKABLES,
		ALLOW_AUTOMATIC_TRAPS,
		ALLOW_AUTOMATIC_BOUNDARY_MARKERS,
		ALLOW_AUTOMATIC_NITROS,
		
		VEHICLES_CONSUME_FUEL,
		
		SIZE,
	}
	/// <summary>
	/// A new bool array starts all false, and the Init methods never set a flag to false. Any
	/// feature a mode does not mention therefore stays off; for example, in Mob mode AllowResurrect
	/// returns false because InitMob never sets ALLOW_RESURRECT.
	/// </summary>
	private bool[] features = new bool[(int) Feature.SIZE];

	/// <summary>
	/// InitVersus hides these buttons, so they must be assigned whenever a versus mode starts, or
	/// its SetActive calls fail on a missing reference.
	/// </summary>
	public GameObject shieldBtn;
	public GameObject safetySpringBtn;
	public GameObject snowBallBtn;

	/**
	 * To make this class easy to test we use the LevelStartPreferences singleton ...
	 * ... and never the Settings singleton. In the future this class can look at ...
	 * ... game data to make additional decisions about game features.
	 */
	protected override void Initialize()
	{
		mode = LevelStartPreferences.GameMode;
		// Must come after mode is assigned, because InitMode switches on it.
		InitMode();
	}

	private void InitMode()
	{
		// A mode value with no case leaves every feature false.
		switch (mode)
		{
			case GameMode.Normal:
				InitNormal();
				break;
			case GameMode.Mob:
				InitMob();
				break;
			// All three versus variants share one feature set; any difference between them comes
			// from code that checks GetMode.
			case GameMode.VersusSinglePlayer:
			case GameMode.VersusMultiplayerSendMatch:
			case GameMode.VersusMultiplayerReplyMatch:
				InitVersus();
				break;
		}
	}
	
	/// <summary>
	/// Normal mode turns on every feature except automatic traps, boundary markers and nitros.
	/// </summary>
	private void InitNormal()
	{
		features[(int) Feature.ALLOW_RESURRECT] = true;
		features[(int) Feature.ALLOW_CONSUMABLES] = true;
		features[(int) Feature.ALLOW_CREATE_NPCS] = true;
		features[(int) Feature.ALLOW_REAPER] = true;
		
		features[(int) Feature.SHOW_DIFFICULTY_HINT] = true;
		features[(int) Feature.SHOW_FRIEND_HIGHSCORE] = true;
		features[(int) Feature.SHOW_SCORE] = true;
		features[(int) Feature.SHOW_INTRODUCTION] = true;
		features[(int) Feature.SHOW_ADRENALINE_BAR] = true;
		features[(int) Feature.SHOW_BONUS_NOTIFICATIONS] = true;
		features[(int) Feature.SHOW_SKULLIES] = true;
		features[(int) Feature.SHOW_CONSUMABLES] = true;
		features[(int) Feature.SHOW_VEHICLE_FUEL] = true;
		
		features[(int) Feature.ALLOW_ITEM_PORTAL] = true;
		features[(int) Feature.ALLOW_ITEM_MYSTERY_BOX] = true;
		features[(int) Feature.ALLOW_ITEM_BUCK] = true;
		features[(int) Feature.ALLOW_ITEM_SHIELD] = true;
		features[(int) Feature.ALLOW_ITEM_LIFE] = true;
		features[(int) Feature.ALLOW_ITEM_TREASURE] = true;
		features[(int) Feature.ALLOW_ITEM_POINTS] = true;
		features[(int) Feature.ALLOW_ITEM_WARP] = true;
		
		features[(int) Feature.ALLOW_VEHICLES] = true;
		features[(int) Feature.ALLOW_FLYING_BIRDS] = true;
		features[(int) Feature.ALLOW_WEATHERS] = true;
		features[(int) Feature.ALLOW_MISSIONS] = true;
		
		features[(int) Feature.ALLOW_AUTOMATIC_DECORATIONS] = true;
		features[(int) Feature.ALLOW_AUTOMATIC_BREAKABLES] = true;
		
		features[(int) Feature.VEHICLES_CONSUME_FUEL] = true;		
	}
	
	/// <summary>
	/// Mob mode leaves off resurrect, consumable use, the difficulty hint, the friend highscore,
	/// the score, the introduction, every item pickup, missions, traps, boundary markers and
	/// nitros. It still turns on SHOW_CONSUMABLES even though ALLOW_CONSUMABLES stays false.
	/// </summary>
	private void InitMob()
	{
		features[(int) Feature.ALLOW_REAPER] = true;
		features[(int) Feature.SHOW_ADRENALINE_BAR] = true;
		features[(int) Feature.SHOW_BONUS_NOTIFICATIONS] = true;
		features[(int) Feature.SHOW_SKULLIES] = true;
		features[(int) Feature.SHOW_CONSUMABLES] = true;
		features[(int) Feature.SHOW_VEHICLE_FUEL] = true;
		
		features[(int) Feature.ALLOW_CREATE_NPCS] = true;
		features[(int) Feature.ALLOW_FLYING_BIRDS] = true;
		features[(int) Feature.ALLOW_WEATHERS] = true;
		features[(int) Feature.ALLOW_VEHICLES] = true;
		
		features[(int) Feature.ALLOW_AUTOMATIC_DECORATIONS] = true;
		features[(int) Feature.ALLOW_AUTOMATIC_BREAKABLES] = true;
		
		features[(int) Feature.VEHICLES_CONSUME_FUEL] = true;		
	}
	
	/// <summary>
	/// Versus is the only mode that turns on automatic traps, boundary markers and nitros. It
	/// leaves off vehicles, item pickups, NPCs, missions, resurrect and the HUD extras.
	/// </summary>
	private void InitVersus()
	{
		features[(int) Feature.ALLOW_REAPER] = true;
		features[(int) Feature.ALLOW_AUTOMATIC_DECORATIONS] = true;
		features[(int) Feature.ALLOW_AUTOMATIC_TRAPS] = true;
		features[(int) Feature.ALLOW_AUTOMATIC_BOUNDARY_MARKERS] = true;
		features[(int) Feature.ALLOW_AUTOMATIC_NITROS] = true;
		features[(int) Feature.ALLOW_WEATHERS] = true;
		shieldBtn.SetActive(false);
		safetySpringBtn.SetActive(false);
		snowBallBtn.SetActive(false);
	}
	
	public static GameMode GetMode()
	{
		return Instance.mode;
	}
	
	/// <summary>
	/// True for exactly the three versus values and false for Normal and Mob.
	/// </summary>
	public static bool IsAnyVersusMode()
	{
		return Instance.mode == GameMode.VersusSinglePlayer
					|| Instance.mode == GameMode.VersusMultiplayerSendMatch
					|| Instance.mode == GameMode.VersusMultiplayerReplyMatch;
	}

	/// <summary>
	/// This getter and each one below return a single flag from the array. No method in the class
	/// clears or sets a flag after Initialize.
	/// </summary>
	public static bool AllowResurrect()
	{
		return Instance.features[(int) Feature.ALLOW_RESURRECT];
	}	
	
	public static bool AllowConsumables()
	{
		return Instance.features[(int) Feature.ALLOW_CONSUMABLES];
	}

	public static bool AllowCreateNpcs()
	{
		return Instance.features[(int) Feature.ALLOW_CREATE_NPCS];
	}

	public static bool AllowReaper()
	{
		return Instance.features[(int) Feature.ALLOW_REAPER];
	}

	public static bool ShowDifficultyHint()
	{
		return Instance.features[(int) Feature.SHOW_DIFFICULTY_HINT];
	}

	public static bool ShowFriendHighscore()
	{
		return Instance.features[(int) Feature.SHOW_FRIEND_HIGHSCORE];
	}

	public static bool ShowScore()
	{
		return Instance.features[(int) Feature.SHOW_SCORE];
	}

	public static bool ShowIntroduction()
	{
		return Instance.features[(int) Feature.SHOW_INTRODUCTION];
	}

	public static bool ShowAdrenalineBar()
	{
		return Instance.features[(int) Feature.SHOW_ADRENALINE_BAR];
	}

	public static bool ShowBonusNotifications()
	{
		return Instance.features[(int) Feature.SHOW_BONUS_NOTIFICATIONS];
	}

	public static bool ShowSkullies()
	{
		return Instance.features[(int) Feature.SHOW_SKULLIES];
	}

	public static bool ShowConsumables()
	{
		return Instance.features[(int) Feature.SHOW_CONSUMABLES];
	}

	public static bool ShowVehicleFuel()
	{
		return Instance.features[(int) Feature.SHOW_VEHICLE_FUEL];
	}

	public static bool AllowItemPortal()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_PORTAL];
	}

	public static bool AllowItemMysteryBox()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_MYSTERY_BOX];
	}

	public static bool AllowItemBuck()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_BUCK];
	}

	public static bool AllowItemShield()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_SHIELD];
	}

	public static bool AllowItemLife()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_LIFE];
	}
	
	public static bool AllowItemTreasure()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_TREASURE];
	}
	
	public static bool AllowItemPoints()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_POINTS];
	}
	
	public static bool AllowItemWarp()
	{
		return Instance.features[(int) Feature.ALLOW_ITEM_WARP];
	}
	
	public static bool AllowFlyingBirds()
	{
		return Instance.features[(int) Feature.ALLOW_FLYING_BIRDS];
	}

	public static bool AllowWeathers()
	{
		return Instance.features[(int) Feature.ALLOW_WEATHERS];
	}

	public static bool AllowVehicles()
	{
		return Instance.features[(int) Feature.ALLOW_VEHICLES];
	}	
	
	public static bool AllowMissions()
	{
		return Instance.features[(int) Feature.ALLOW_MISSIONS];
	}

	public static bool AllowAutomaticDecorations()
	{
		return Instance.features[(int) Feature.ALLOW_AUTOMATIC_DECORATIONS];
	}
	
	public static bool AllowAutomaticBreakables()
	{
		return Instance.features[(int) Feature.ALLOW_AUTOMATIC_BREAKABLES];
	}
	
	public static bool AllowAutomaticTraps()
	{
		return Instance.features[(int) Feature.ALLOW_AUTOMATIC_TRAPS];
	}
	
	public static bool AllowAutomaticBoundaryMarkers()
	{
		return Instance.features[(int) Feature.ALLOW_AUTOMATIC_BOUNDARY_MARKERS];
	}
	
	public static bool AllowAutomaticNitros()
	{
		return Instance.features[(int) Feature.ALLOW_AUTOMATIC_NITROS];
	}

	public static bool VehiclesConsumeFuel()
	{
		return Instance.features[(int) Feature.VEHICLES_CONSUME_FUEL];
	}
}
