/*
 * Static store of what the next level starts with: the game mode, the tutorial flag and the mob,
 * versus or match data that the mode needs. Each Select method first calls Clear, which drops all
 * mode data and flags, then sets its own mode and data and marks the store initialized, so only
 * the latest selection's data survives. Location and Difficulty are not kept here; they are read
 * live from the shop's current world and from player prefs. IsDirty compares them and the game
 * mode with the snapshot that ResetDirty takes.
 */
using UnityEngine;

public class LevelStartPreferences
{
	/// <summary>
	/// Snapshot used by IsDirty; only ResetDirty updates these three.
	/// </summary>
	private static LocationType lastLocation = LocationType.FrozenLane;
	private static DifficultyType lastDifficulty;
	private static GameMode lastGameMode = GameMode.Normal;
	
	/// <summary>
	/// Clear does not touch this, so it holds the enum's default value until the first Select call.
	/// </summary>
	private static GameMode gameMode;
	private static bool startTutorial = false;
	private static bool initialized = false;

	private static BeldeToData mobData = null;

	private static VersusData versusData = null;
	private static VersusMatchData matchData = null;

	private static SocialUserFriend multiplayerSendMatchFriend = null;

	public static LocationType Location
	{
		get
		{
			// With no current world this falls back to FrozenLane; otherwise the world's Id is
			// cast directly to LocationType.
			ItemInfo world = MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentWorld ();
			if (world != null)
			{
				LocationType locationType = ((LocationType)world.Id);
				return locationType;
			}
			return LocationType.FrozenLane;
		}
	}

	public static DifficultyType Difficulty
	{
		get
		{
			// Reads the saved difficulty (0 if never set) and falls back to Easy when its numeric
			// value exceeds the unlocked level. For example, a saved 3 with unlocked level 1 gives
			// Easy.
			DifficultyType selectedDifficulty = (DifficultyType)PlayerPrefsWrapper.GetInt ("Difficulty", 0);
			if ((int)selectedDifficulty > (int)MonoBehaviorSingleton<LevelUpManager>.Instance.UnlockedLevel )
			{
				return DifficultyType.Easy;
			}
			return selectedDifficulty;
		}
	}

	public static GameMode GameMode
	{
		get
		{
			return gameMode;
		}
	}

	public static BeldeToData MobData
	{
		get
		{
			return mobData;
		}
	}

	public static VersusData VersusData
	{
		get
		{
			return versusData;
		}
	}

	public static VersusMatchData MatchData
	{
		get
		{
			return matchData;
		}
	}

	public static SocialUserFriend MultiplayerSendMatchFriend
	{
		get
		{
			return multiplayerSendMatchFriend;
		}
	}

	public static bool Initialized
	{
		get
		{
			return initialized;
		}
	}

	public static bool StartTutorial
	{
		get
		{
			return startTutorial;
		}
	}

	public static bool IsDirty
	{
		get
		{
			// Location and Difficulty are read afresh here, so a change in the shop or in prefs
			// marks the store dirty without any Select call.
			return Location != lastLocation || Difficulty != lastDifficulty || GameMode != lastGameMode;
		}
	}

	public static void ResetDirty()
	{
		lastLocation = Location;
		lastDifficulty = Difficulty;
		lastGameMode = GameMode;
	}

	/// <summary>
	/// The only mode that sets a location and difficulty, and it writes them to the shop selection
	/// and player prefs rather than to fields here.
	/// </summary>
	public static void SelectLocation(LocationType location, DifficultyType difficulty)
	{
		Clear();
		gameMode = GameMode.Normal;
		initialized = true;
		MonoBehaviorSingletonCreate<Shop>.Instance.Select((int)location);
		PlayerPrefsWrapper.SetInt("Difficulty", (int)difficulty);
	}

	public static void SelectMob(BeldeToData mobData)
	{
		Clear();
		gameMode = GameMode.Mob;
		initialized = true;
		startTutorial = false;
		LevelStartPreferences.mobData = mobData;
	}

	public static void SelectVersusSinglerPlayer(VersusData versusData)
	{
		Clear();
		gameMode = GameMode.VersusSinglePlayer;
		initialized = true;
		startTutorial = false;
		LevelStartPreferences.versusData = versusData;
	}

	public static void SelectVersusMultiplayerSendMatch(VersusMultiplayerData versusData, SocialUserFriend toFriend)
	{
		Clear();
		gameMode = GameMode.VersusMultiplayerSendMatch;
		initialized = true;
		startTutorial = false;
		LevelStartPreferences.versusData = versusData;
		multiplayerSendMatchFriend = toFriend;
	}

	public static void SelectVersusMultiplayerReplyMatch(VersusMatchData matchData)
	{
		Clear();
		gameMode = GameMode.VersusMultiplayerReplyMatch;
		initialized = true;
		startTutorial = false;
		LevelStartPreferences.matchData = matchData;
	}

	/// <summary>
	/// Drops only the mob data; gameMode and initialized stay as they are, and the same holds for
	/// ClearVersus.
	/// </summary>
	public static void ClearMob()
	{
		mobData = null;
	}

	public static void ClearVersus()
	{
		versusData = null;
	}

	/// <summary>
	/// The tutorial runs in Normal mode. The flag set here can later be toggled by the two methods
	/// below without changing the mode.
	/// </summary>
	public static void SelectTutorial()
	{
		Clear();
		gameMode = GameMode.Normal;
		initialized = true;
		startTutorial = true;
	}

	public static void ResetStartTutorialFlag()
	{
		startTutorial = false;
	}

	public static void SetStartTutorialFlag()
	{
		startTutorial = true;
	}

	public static bool IsMobActive()
	{
		return gameMode == GameMode.Mob;
	}

	public static bool IsVersusActive()
	{
		return gameMode == GameMode.VersusSinglePlayer || gameMode == GameMode.VersusMultiplayerSendMatch || gameMode == GameMode.VersusMultiplayerReplyMatch;
	}

	private static void Clear()
	{
		LevelStartPreferences.versusData = null;
		LevelStartPreferences.mobData = null;
		LevelStartPreferences.matchData = null;
		LevelStartPreferences.multiplayerSendMatchFriend = null;
		initialized = false;
		startTutorial = false;	
	}
}
