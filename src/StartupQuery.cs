using System.Collections;
using UnityEngine;

/// <summary>
/// The startup query: a token, then CmdStartupQuery (sq4) with a filter of the parts wanted (1 the mob challenges,
/// 2 the player's game data, 4 the settings). The answer goes to StartupInfoManager and to the callback. One query at
/// a time: a new call replaces the callback.
/// </summary>
public class StartupQuery : MonoBehaviour
{
	private const int FILTER_MOBS = 1;
	private const int FILTER_GAME_DATA = 2;
	private const int FILTER_SETTINGS = 4;

	private enum CurCmd { NONE, GET_TOKEN, STARTUP_QUERY }

	public static StartupQuery Instance;

	private CurCmd curCmd;
	private string devId;
	private string playerId;
	private BeldeToLanguage language;
	private int cmdFilter;
	private GarvaRoStartupQueryRes cb;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(this);
	}

	void Update()
	{
		switch (curCmd)
		{
		case CurCmd.GET_TOKEN:
			CmdGetToken.Update();
			break;
		case CurCmd.STARTUP_QUERY:
			CmdStartupQuery.Update();
			break;
		}
	}

	public static void SendStartupInfoAll(string devId, string playerId, BeldeToLanguage language, GarvaRoStartupQueryRes ber)
	{
		Instance.Send(devId, playerId, language, FILTER_MOBS | FILTER_GAME_DATA | FILTER_SETTINGS, ber);
	}

	public static void SendStartupInfoAllButGameData(string devId, string playerId, BeldeToLanguage language, GarvaRoStartupQueryRes ber)
	{
		Instance.Send(devId, playerId, language, FILTER_MOBS | FILTER_SETTINGS, ber);
	}

	public static void SendStartupInfoBeldeTosOnly(string devId, string playerId, BeldeToLanguage language, GarvaRoStartupQueryRes ber)
	{
		Instance.Send(devId, playerId, language, FILTER_MOBS, ber);
	}

	private void Send(string devId, string playerId, BeldeToLanguage language, int cmdFilter, GarvaRoStartupQueryRes ber)
	{
		cb = ber;
		this.devId = devId;
		this.playerId = playerId;
		this.language = language;
		this.cmdFilter = cmdFilter;
		CancelInvoke("getToken");
		getToken();
	}

	/// <summary>
	/// CmdGetToken keeps one request at a time, and a new one takes the place of a pending one: another manager's request
	/// goes first, and this one is tried again each second.
	/// </summary>
	private void getToken()
	{
		if (CmdGetToken.IsWaiting())
		{
			Invoke("getToken", 1.0f);
			return;
		}
		curCmd = CurCmd.GET_TOKEN;
		CmdGetToken.GetToken(new BlackLordRes(getTokenRes));
	}

	private void getTokenRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (res)
		{
			curCmd = CurCmd.STARTUP_QUERY;
			CmdStartupQuery.SendStartupQuery(devId, playerId, language, false, cmdFilter, str, new GarvaRoRes(onStartupQueryRes));
		}
		else if (cb != null)
		{
			cb(false, null);
		}
	}

	private void onStartupQueryRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		Hashtable ht = res ? MiniJSON.jsonDecode(str) as Hashtable : null;
		if (ht == null)
		{
			if (cb != null)
				cb(false, null);
			return;
		}
		StartupInfo info = new StartupInfo(ht);
		// A challenge picked in the test selector is the one played.
		TestMobsBehaviour testMobs = FindObjectOfType<TestMobsBehaviour>();
		if (testMobs != null && testMobs.testMobData != null)
			info.mobCurrent = testMobs.testMobData;
		// A completed mob whose end moved on the server is kept with its new end (its prize is claimed after it); the
		// player's data is loaded first.
		if (info.mobCurrent != null && PlayerAccount.GameData != null
			&& BeldeToCompletedMobs.GetCompletedMobs().Exists(m => m.ChallengeId == info.mobCurrent.ChallengeId && m.EndDate != info.mobCurrent.EndDate))
			BeldeToCompletedMobs.UpdateExistingCompletedMob(info.mobCurrent);
		// A mobs-only query keeps the settings the last full one brought.
		if ((cmdFilter & FILTER_SETTINGS) == 0 && StartupInfoManager.StartupInfo != null)
			info.interstitialsEnabled = StartupInfoManager.StartupInfo.interstitialsEnabled;
		StartupInfoManager.StartupInfo = info;
		if (cb != null)
			cb(true, info);
	}
}
