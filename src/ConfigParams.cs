/*
 * Holds the player's settings and counters in one lazily created shared object, mirrored into
 * PlayerPrefs under fixed keys. LoadSettings replaces every field with its stored value or a
 * default, counts the session once per instance, records the first start date and derives the days
 * since. Setters and Increment methods write their key right away, but only LoadSettings calls
 * PlayerPrefs.Save.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's settings and play counters, kept in PlayerPrefs. LoadSettings reads them at start and counts the session once;
/// every change is written back at once.
/// </summary>
public class ConfigParams
{
	private static ConfigParams instance;

	public static ConfigParams Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ConfigParams();
			}
			return instance;
		}
	}

	/// <summary>
	/// These defaults match LoadSettings' fallbacks, so values read before loading look like a
	/// fresh install.
	/// </summary>
	private float master = 1f;
	private float music = 1f;
	private float fx = 1f;
	private bool cloud;
	private bool gameCenter = true;
	private bool gore = true;
	private bool giftShown;
	private int consecutiveDays;
	private string separator = ".";
	private Quality quality = Quality.STANDARD;
	private int deathsCount;
	/// <summary>
	/// Kept on the instance, so later LoadSettings calls in the same run reread SessionsCount
	/// without adding to it.
	/// </summary>
	private bool sessionCounted;

	public int sessionsCount { get; private set; }
	public int PlaysCount { get; private set; }
	public int daysFromFirstStart { get; private set; }
	public string locale = "en";
	public bool useLeaderboardsAndAchievementsBackend = true;

	public float masterVolume { get { return master; } set { master = value; PlayerPrefs.SetFloat("MasterVolume", value); } }
	public float musicVolume { get { return music; } set { music = value; PlayerPrefs.SetFloat("MusicVolume", value); } }
	public float fxVolume { get { return fx; } set { fx = value; PlayerPrefs.SetFloat("FxVolume", value); } }
	public bool useCloud { get { return cloud; } set { cloud = value; PlayerPrefs.SetInt("UseCloud", value ? 1 : 0); } }
	public bool useGameCenter { get { return gameCenter; } set { gameCenter = value; PlayerPrefs.SetInt("UseGameCenter", value ? 1 : 0); } }
	public bool SpecialGiftAlreadyShown { get { return giftShown; } set { giftShown = value; PlayerPrefs.SetInt("SpecialGiftAlreadyShown", value ? 1 : 0); } }
	public int ConsecutiveDays { get { return consecutiveDays; } set { consecutiveDays = value; PlayerPrefs.SetInt("ConsecutiveDays", value); } }
	public string decSep { get { return separator; } set { separator = value; PlayerPrefs.SetString("DecSep", value); } }

	public void LoadSettings()
	{
		master = PlayerPrefs.GetFloat("MasterVolume", 1f);
		music = PlayerPrefs.GetFloat("MusicVolume", 1f);
		fx = PlayerPrefs.GetFloat("FxVolume", 1f);
		// Bools are stored as 1 or 0; any other stored int reads as false.
		cloud = PlayerPrefs.GetInt("UseCloud", 0) == 1;
		gameCenter = PlayerPrefs.GetInt("UseGameCenter", 1) == 1;
		gore = PlayerPrefs.GetInt("UseGore", 1) == 1;
		giftShown = PlayerPrefs.GetInt("SpecialGiftAlreadyShown", 0) == 1;
		consecutiveDays = PlayerPrefs.GetInt("ConsecutiveDays", 0);
		separator = PlayerPrefs.GetString("DecSep", ".");
		quality = (Quality)PlayerPrefs.GetInt("Quality", (int)Quality.STANDARD);
		locale = PlayerPrefs.GetString("Locale", "en");
		PlaysCount = PlayerPrefs.GetInt("PlaysCount", 0);
		deathsCount = PlayerPrefs.GetInt("DeathsCount", 0);

		// Each start of the game is one session, counted by the first load (the shop loads the settings again).
		sessionsCount = PlayerPrefs.GetInt("SessionsCount", 0);
		if (!sessionCounted)
		{
			sessionCounted = true;
			sessionsCount++;
			PlayerPrefs.SetInt("SessionsCount", sessionsCount);
		}

		// The first start's date is kept, so the days since then can be counted.
		string today = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		if (!PlayerPrefs.HasKey("FirstStartDate"))
		{
			PlayerPrefs.SetString("FirstStartDate", today);
		}
		DateTime firstStart = DateTime.ParseExact(PlayerPrefs.GetString("FirstStartDate", today), "yyyy-MM-dd", CultureInfo.InvariantCulture);
		// Both values are midnight dates, so TotalDays is whole: a first start five days ago gives
		// 5, and the first day gives 0.
		daysFromFirstStart = (int)(DateTime.Today - firstStart).TotalDays;
		// Flushes the session count and first-start date at once; setter writes are only queued in
		// PlayerPrefs.
		PlayerPrefs.Save();
	}

	public void IncrementPlaysCount()
	{
		// Call after LoadSettings: before it PlaysCount is 0, so counting restarts at 1 and
		// overwrites the stored count.
		PlaysCount++;
		PlayerPrefs.SetInt("PlaysCount", PlaysCount);
	}

	public void IncrementDeathsCount()
	{
		// Has no getter here; the count is only stored, under DeathsCount.
		deathsCount++;
		PlayerPrefs.SetInt("DeathsCount", deathsCount);
	}

	public bool UseGore()
	{
		return gore;
	}

	public void SetGore(bool value)
	{
		gore = value;
		PlayerPrefs.SetInt("UseGore", value ? 1 : 0);
	}

	public Quality GetQualitySettings()
	{
		return quality;
	}

	public void SetQualitySettings(Quality value)
	{
		quality = value;
		PlayerPrefs.SetInt("Quality", (int)value);
	}
}
