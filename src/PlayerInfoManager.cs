using System;
using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// Singleton that runs one analytics request at a time. Most requests first fetch a token, then
/// send the stored parameters, and report back through the caller's callback held in cb.
/// </summary>
public class PlayerInfoManager : MonoBehaviour {
	private enum CurCmd
	{
		NONE,
		GET_TOKEN,
		ADD_PLAYER_INFO,
		ADD_DEV_INFO,
		ITEM_BUY,
		VC_BUY,
		INSERT_VAR,
		UPDATE_VAR,
		SESSION_LENGTH,
		ADD_PLAYER_STATS
	}

	/// <summary>
	/// Tells getTokenRes which request to send once the token arrives. INSERT_VAR, UPDATE_VAR and
	/// SESSION_LENGTH are absent because they are sent without a token.
	/// </summary>
	private enum NextCmd
	{
		ADD_PLAYER_INFO,
		ADD_DEV_INFO,
		ITEM_BUY,
		VC_BUY,
		ADD_PLAYER_STATS,
	}

	public static PlayerInfoManager Instance;
	private CurCmd curCmd;
	private NextCmd nextCmd;
	/// <summary>
	/// Only one caller callback is kept. A new request started before the previous one finishes
	/// replaces it, so the earlier caller is never told the result.
	/// </summary>
	private BlackLordRes cb;
	private string token;
	// ADD_PLAYER_INFO
	private string playerId;
	private string playerName;
	private string playerUserName;
	private bool isMale;
	private DateTime birthdate;
	private string email;
	private string location;
	private string locId;
	// ADD_DEV_INFO
	private string devId;
	// ITEM_BUY
    private int itemId;
	private int skPrice;
    // VC_BUY
    private float price;
	// ADD_DEV_INFO
	private string platformName;
	private string modelName;
	private string soVersion;

    // SESSION_LENGTH
    private string sessionId;

	// ADD_PLAYER_STATS
	private int installDate;
	private int firstBuyDate;
	private int priceUSD;
	private int tapjoyValue;

	void Awake()
	{
		// Instance is the last PlayerInfoManager to wake. A second copy in a later scene would
		// overwrite it.
		Instance = this;
		DontDestroyOnLoad(this);
        sessionId = null;
	}

    /// <summary>
    /// The command classes have no update loop of their own. Their static Update only polls the
    /// request and checks the timeout while this switch routes to them, so curCmd must name the
    /// pending command.
    /// </summary>
    public void Update()
    {
        switch (curCmd)
        {
        case CurCmd.GET_TOKEN:
            CmdGetToken.Update();
            break;
        case CurCmd.ADD_PLAYER_INFO:
            CmdPlayerInfoAdd.Update();
            break;
        case CurCmd.ADD_DEV_INFO:
            CmdDevInfoAdd.Update();
            break;
        case CurCmd.ITEM_BUY:
            CmdPlayerItemBuy.Update();
            break;
		case CurCmd.VC_BUY:
			CmdPlayerVirtualCurrencyBuy.Update();
			break;
		case CurCmd.INSERT_VAR:
		case CurCmd.UPDATE_VAR:
            CmdPlayerInsertVar.Update();
			break;
        case CurCmd.SESSION_LENGTH:
            CmdPlayerSessionLength.Update();
            break;
		case CurCmd.ADD_PLAYER_STATS:
			CmdPlayerStatsAdd.Update();
			break;
        }
    }

	private void getToken()
	{
		curCmd = CurCmd.GET_TOKEN;
		CmdGetToken.GetToken(new BlackLordRes(getTokenRes));
	}

	/// <summary>
	/// Parameters are stored in fields because they are sent only after the token response, in
	/// getTokenRes.
	/// </summary>
	public void AddPlayerInfo(string playerId, string devId, string playerName, string playerUserName, bool isMale, DateTime birthdate, string email, string location, string locId, BlackLordRes ber)
	{
		cb = ber;
		// nextCmd will be used to know which command to execute next after token was retrieved.
		nextCmd = NextCmd.ADD_PLAYER_INFO;
		this.devId = devId;
		this.playerId = playerId;
		this.playerName = playerName;
		this.playerUserName = playerUserName;
		this.isMale = isMale;
		this.birthdate = birthdate;
		this.email = email;
		this.location = location;
		this.locId = locId;

		getToken();
	}

	public void AddPlayerStat(string playerId, int installDate, int firstBuyDate, int priceUSD, int tapjoyValue, BlackLordRes ber)
	{
		cb = ber;
		// nextCmd will be used to know which command to execute next after token was retrieved.
		nextCmd = NextCmd.ADD_PLAYER_STATS;
		this.playerId = playerId;
		this.installDate = installDate;
		this.firstBuyDate = firstBuyDate;
		this.priceUSD = priceUSD;
		this.tapjoyValue = tapjoyValue;
		
		getToken();
	}
	
	public void AddDevInfo(string devId, string platformName, string modelName, string soVersion, BlackLordRes ber)
	{
		cb = ber;
		// nextCmd will be used to know which command to execute next after token was retrieved.
		nextCmd = NextCmd.ADD_DEV_INFO;
		this.devId = devId;
		this.platformName = platformName;
		this.modelName = modelName;
		this.soVersion = soVersion;

		getToken();
	}

	public void AddItemBuyInfo(string devId, int itemId, int skPrice, BlackLordRes ber)
	{
		cb = ber;
		// nextCmd will be used to know which command to execute next after token was retrieved.
		nextCmd = NextCmd.ITEM_BUY;
		this.devId = devId;
		this.itemId = itemId;
		this.skPrice = skPrice;
		
		getToken();
	}

	/// <summary>
	/// vcItemId shares the itemId field with AddItemBuyInfo. Only one of the two buy requests can
	/// be pending at a time.
	/// </summary>
	public void AddVirtualCurrencyBuyInfo(string devId, int vcItemId, float price, BlackLordRes ber)
	{
		cb = ber;
		// nextCmd will be used to know which command to execute next after token was retrieved.
		nextCmd = NextCmd.VC_BUY;
		this.devId = devId;
		this.itemId = vcItemId;
		this.price = price;
		
		getToken();
	}

	/// <summary>
	/// Sent directly without a token. INSERT_VAR and UPDATE_VAR both poll CmdPlayerInsertVar.
	/// </summary>
	public void InsertVar(string devId, string varName, string varParam1, string varParam2, string varParam3, BlackLordRes ber)
	{
		cb = ber;
		curCmd = CurCmd.INSERT_VAR;
		CmdPlayerInsertVar.InsertVar(devId, varName, varParam1, varParam2, varParam3, new BlackLordRes(onInsertOrUpdateRes));
	}

	public void UpdateVar(string devId, string varName, string varParam1, string varParam2, string varParam3, BlackLordRes ber)
	{
		cb = ber;
		curCmd = CurCmd.UPDATE_VAR;
		CmdPlayerInsertVar.UpdateVar(devId, varName, varParam1, varParam2, varParam3, new BlackLordRes(onInsertOrUpdateRes));
	}

	/// <summary>
	/// Does nothing after the first call until PlayerSessionEnd clears sessionId. ber is invoked
	/// once the previous session length is sent, or at once when there is none to send.
	/// </summary>
	public void PlayerSessionStart(string devId, BlackLordRes ber)
	{
		cb = ber;
		this.devId = devId;

        // Check for SessionID. If we have one, it means that we already started the session.
        // Since this function should be called only once, because PlayerInfoManager is a singleton.
        if (sessionId == null)
        {
            // Creates a new Session ID.
            long curTime = DateTime.Now.Ticks / 1000000L;
            // The id is the current local tick count divided by 1,000,000 (units of 0.1 s). For
            // example, 637000000000000000 ticks gives "637000000000".
            sessionId = curTime.ToString();

            // Save Session Start Time in the PlayerPrefs and send it when the game is closed.
			PlayerPrefs.SetInt("SessionDateTime", DateUtil.ConvertToInt32(DateTime.Now));

            // Tries to get the SessionLength from last game execution.
            // If we found one, we send it, otherwise we send a 0 and
            // store the execution time in a PlayerPref that will be used
            // if the game does not exit properly.
            // Check if we have Session Length Parameter.
            String sessId = PlayerPrefs.GetString("SessionId", null);
            // Any previous session's id and length come from PlayerPrefs written by
            // PlayerSessionEnd.
            if (sessId != null)
            {
                // Yes. We do.
                // Get the Session Length.
                int sessionLen = PlayerPrefs.GetInt("SessionLen", -1);
                Debug.Log(string.Format("Sending last session time. Len: {0}", sessionLen));
                // The id is removed even when no length was stored, so it is never reported twice.
                PlayerPrefs.DeleteKey("SessionId");
                if (sessionLen != -1)
                {
                    // Yes. Send Session Length.
                    curCmd = CurCmd.SESSION_LENGTH;
                    // The previous session is reported under its own saved id, not the new
                    // sessionId.
                    CmdPlayerSessionLength.SessionLength(devId, sessId, sessionLen, new BlackLordRes(onSessionLengthRes));
                    // Delete the key, to avoid future sendings.
                    PlayerPrefs.DeleteKey("SessionLen");
                }
                else
                {
                    // No session time parameter, game was properly closed in last execution.
                    // Just returns success.
                    if (ber != null)
                    {
                        ber.Invoke(true, string.Empty);
                    }
                }
            }
            else
            {
                // No Session ID and No Session Length Parameters. This means this is probably the install of the game.
                // Sends a 0 session length.
                Debug.Log("First Session. No previous session length data.");
                // Only when no earlier session id exists is the new id reported, with a length of
                // 0.
                curCmd = CurCmd.SESSION_LENGTH;
                CmdPlayerSessionLength.SessionLength(devId, sessionId, 0, new BlackLordRes(onSessionLengthRes));
            }
        }
	}

    /*
     * Saves the Session Data so that,
     * in case the game is closed without calling this function,
     * we can send the data in the next game session.
     */
    public void PlayerSessionEnd()
    {
        // Writes the session to PlayerPrefs instead of sending it. The next PlayerSessionStart
        // reports it.
        if (sessionId != null)
        {
            // Save the Session ID.
            PlayerPrefs.SetString("SessionId", sessionId);
            // Retrieves the session start time.
            int startSessionTime = PlayerPrefs.GetInt("SessionDateTime", 0);
            if (startSessionTime != 0)
            {
                // Calc. the Session Length.
                TimeSpan timePlaying = DateTime.Now - DateUtil.ConvertToDateTime(startSessionTime);
                
                // Whole seconds, truncated. For example, 95.8 s is stored as 95.
                int sessionLen = (int)timePlaying.TotalSeconds;
                // Save the Session Length.
                PlayerPrefs.SetInt("SessionLen", sessionLen);
                // Remove the session start time, to avoid wrong data.
                PlayerPrefs.DeleteKey("SessionDateTime");
                // Save everything.
                PlayerPrefs.Save();
            }

            // Clearing the id lets PlayerSessionStart begin a new session.
            sessionId = null;
        }
    }

	private void getTokenRes(bool res, string str)
	{
		// Reset before the next command is chosen, so the token poller stops being driven.
		curCmd = CurCmd.NONE;
		if (res)
		{
			token = str;
			// If nextCmd has no branch here, the callback is never called.
			if (nextCmd == NextCmd.ADD_PLAYER_INFO)
			{
				curCmd = CurCmd.ADD_PLAYER_INFO;
				CmdPlayerInfoAdd.AddInfo(token, playerId, devId, playerName, playerUserName, isMale, birthdate, email, location, locId, new BlackLordRes(onAddInfoRes));
			}
			else if (nextCmd == NextCmd.ADD_DEV_INFO)
			{
				curCmd = CurCmd.ADD_DEV_INFO;
				CmdDevInfoAdd.AddDevInfo(token, devId, platformName, modelName, soVersion, new BlackLordRes(onAddDevInfoRes));
            }
            else if (nextCmd == NextCmd.ITEM_BUY)
            {
                curCmd = CurCmd.ITEM_BUY;
				CmdPlayerItemBuy.ItemBuy(token, devId, itemId, skPrice, new BlackLordRes(onItemBuyRes));
			}
			else if (nextCmd == NextCmd.VC_BUY)
			{
				curCmd = CurCmd.VC_BUY;
				CmdPlayerVirtualCurrencyBuy.VirtualCurrencyBuy(token, devId, itemId, price, new BlackLordRes(onVCBuyRes));
			}
			else if (nextCmd == NextCmd.ADD_PLAYER_STATS)
			{
				curCmd = CurCmd.ADD_PLAYER_STATS;
				CmdPlayerStatsAdd.AddStat(token, playerId, installDate, firstBuyDate, priceUSD, tapjoyValue, new BlackLordRes(onAddStatsRes));
			}
		}
		else
		{
			if (cb != null)
			{
				cb(false, str);
			}
		}
	}

    private void onAddInfoRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (cb != null)
		{
			cb(res, str);
		}
	}

	private void onAddStatsRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (cb != null)
		{
			cb(res, str);
		}
	}
	
	private void onAddDevInfoRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (cb != null)
		{
			cb(res, str);
		}
	}

	private void onItemBuyRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (cb != null)
		{
			cb(res, str);
		}
	}

	private void onVCBuyRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (cb != null)
		{
			cb(res, str);
		}
	}

	private void onInsertOrUpdateRes(bool res, string str)
	{
		curCmd = CurCmd.NONE;
		if (cb != null)
		{
			cb(res, str);
		}
	}

    private void onSessionLengthRes(bool res, string str)
    {
        curCmd = CurCmd.NONE;
        if (cb != null)
        {
            cb(res, str);
        }
    }
}
