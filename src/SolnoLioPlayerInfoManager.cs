/*
 * Sends player and device reports to PlayerInfoManager strictly one at a time. Each public Add
 * method wraps its arguments in a command object and queues it, and sending starts only when no
 * command is in flight. curCmd holds the single in-flight command, and onCmdFinish is the
 * completion callback for every send. On success it moves to the next queued command; on failure
 * it retries the same one after a delay, up to a limit. Awake picks this platform's stats system
 * from a SolnoLioConfig on the same GameObject, and NONE turns every Add method into a no-op.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BeldeToWrapper;
using UnityEngine;

public class SolnoLioPlayerInfoManager : MonoBehaviour {
	/// <summary>
	/// Because attempt starts at 0 and the test is a strict greater-than, a command is sent up to
	/// four times: failures raise attempt to 1, 2 and 3 with a retry each, and the fourth failure
	/// makes it 4 and drops the command.
	/// </summary>
	private const int MAX_ATTEMPS = 3;
	/// <summary>
	/// Used through Invoke both for retries after a failed send and for waiting until
	/// PlayerInfoManager.Instance exists.
	/// </summary>
	private const float WAIT_TIME_BETWEEN_ATTEMPS = 2f; //seconds

	/// <summary>
	/// Each value is set by exactly one parameter class constructor, and processCommand relies on
	/// that pairing when it casts curCmd with as. NONE is never queued.
	/// </summary>
	private enum Cmd {
		NONE =0,
		GET_TOKEN =1,
		ADD_PLAYER_INFO = 2,
		ADD_DEV_INFO = 3,		
		ITEM_BUY = 4,
		VC_BUY = 5,		
		INSERT_VAR = 6,
		UPDATE_VAR = 7,
		SESSION_START = 8,
		ADD_PLAYER_STATS = 9
	}
	
	/// <summary>
	/// attempt counts failed sends and lives on the command object, so it survives retries. devId
	/// is "unknown" for commands built without one.
	/// </summary>
	private class CmdParamCommon {
		public Cmd cmd;
		public string devId;
		public int attempt;

		public CmdParamCommon (Cmd cmd) {
			this.cmd = cmd;
			devId = "unknown";
			attempt = 0;			
		}

		public CmdParamCommon (Cmd cmd, string devId) {
			this.cmd = cmd;
			this.devId = devId;	
			attempt=0;
		}		
	}
	
	private class CmdParamAddInfo : CmdParamCommon {
		public string playerId;
		public string playerName;
		public string playerUserName;
		public bool isMale;
		public DateTime birthdate;
		public string email;
		public string location;
		public string locId;
		
		public CmdParamAddInfo (string playerId, string devId, string playerName, string playerUserName,
		                        bool isMale, DateTime birthdate, string email,
		                        string location, string locId) : base( Cmd.ADD_PLAYER_INFO, devId) {
			this.playerId = playerId;
			this.playerName = playerName;
			this.playerUserName = playerUserName;
			this.isMale = isMale;
			this.birthdate = birthdate;
			this.email = email;
			this.location = location;
			this.locId = locId;
		}
	}
	
	/// <summary>
	/// Built with the base constructor that takes no devId, so its devId stays "unknown";
	/// processCommand never reads devId for this command.
	/// </summary>
	private class CmdParamAddStats : CmdParamCommon {
		public string playerId;
		public int installDate;
		public int firstBuyDate;
		public int priceUSD;
		public int tapjoyValue;

		public CmdParamAddStats (string playerId, int installDate, int firstBuyDate, int priceUSD,
		                         int tapjoyValue) : base( Cmd.ADD_PLAYER_STATS) {
			this.playerId = playerId;
			this.installDate = installDate;
			this.firstBuyDate = firstBuyDate;
			this.priceUSD = priceUSD;
			this.tapjoyValue = tapjoyValue;
		}
	}	
	
	private class CmdParamDevInfo : CmdParamCommon {
		public string platformName;
		public string modelName;
		public string soVersion;

		public CmdParamDevInfo (string devId, string platformName, string modelName, string soVersion) : base(Cmd.ADD_DEV_INFO, devId) {
			this.devId = devId;
			this.platformName = platformName;
			this.modelName = modelName;
			this.soVersion = soVersion;
		}		
	}
	
	private class CmdParamItemBuy : CmdParamCommon {
		public int itemId;
		public int skPrice;
		
		public CmdParamItemBuy (string devId, int itemId, int skPrice) : base(Cmd.ITEM_BUY, devId) {
			this.devId = devId;
			this.itemId = itemId;
			this.skPrice = skPrice;
		}		
	}
	
	private class CmdParamVKBuy : CmdParamCommon {
		public int itemId;
		public float price;
		
		public CmdParamVKBuy (string devId, int itemId, float price) : base(Cmd.VC_BUY, devId) {
			this.devId = devId;
			this.itemId = itemId;
			this.price = price;
		}		      
	}	

	private class CmdParamInsertVar : CmdParamCommon {
		public string varName;
		public string param1;
		public string param2;
		public string param3;
		
		public CmdParamInsertVar(string devId, string varName, string param1, string param2, string param3) : base(Cmd.INSERT_VAR, devId) {
			this.devId = devId;
			this.varName = varName;
			this.param1 = param1;
			this.param2 = param2;
			this.param3 = param3;
		}		      
	}	

	private class CmdParamUpdateVar : CmdParamCommon {
		public string varName;
		public string param1;
		public string param2;
		public string param3;
		
		public CmdParamUpdateVar(string devId, string varName, string param1, string param2, string param3) : base(Cmd.UPDATE_VAR, devId) {
			this.devId = devId;
			this.varName = varName;
			this.param1 = param1;
			this.param2 = param2;
			this.param3 = param3;
		}		      
	}	

		
	
	public static SolnoLioPlayerInfoManager Instance;
	
	/// <summary>
	/// Null means idle, and the Add methods use it as the signal to start sending. Non-null means a
	/// command is being sent or is waiting for a retry.
	/// </summary>
	private CmdParamCommon curCmd;
	
	
	private Queue<CmdParamCommon> cmdQueue = new Queue<CmdParamCommon>();
	
	/// <summary>
	/// Cleared only in Awake and never set back, so a disabled manager stays disabled for the
	/// object's lifetime.
	/// </summary>
	private bool isEnabled = true;
	
	
	// Use this for initialization
	void Awake () {
		Instance = this;	
		DontDestroyOnLoad(this);

		// SolnoLioConfig must sit on the same GameObject; if it is missing, every branch below
		// except the last throws when it reads the config.
		SolnoLioConfig solnoLioConfig = this.GetComponent<SolnoLioConfig>();
		SolnoLioStatSystemType statSystem;
		// The editor check comes first, so statEditor applies in the editor whatever build target
		// is selected.
		if(Application.isEditor) {
			statSystem = solnoLioConfig.statEditor;
		}
		else if(Application.platform==RuntimePlatform.IPhonePlayer) {
			statSystem = solnoLioConfig.statIOS;
		}
		else if(Application.platform==RuntimePlatform.Android) {
			statSystem = solnoLioConfig.statAndroid;
		}
		else if(Application.platform==RuntimePlatform.WP8Player) {
			statSystem = solnoLioConfig.statWP8;
		}
		else if(Application.platform==RuntimePlatform.MetroPlayerARM ||
			Application.platform==RuntimePlatform.MetroPlayerX64 ||
			Application.platform==RuntimePlatform.MetroPlayerX86) {
			statSystem = solnoLioConfig.statWin8;
		}
		else if(Application.platform==RuntimePlatform.BB10Player) {
			statSystem = solnoLioConfig.statBlackberry;
		}
		else {
			// Any platform not listed above gets NONE and disables the manager.
			statSystem = SolnoLioStatSystemType.NONE;
		}

		
		if(statSystem==SolnoLioStatSystemType.NONE) {
			Debug.Log("[SolnoLio] SolnoLioPlayerInfoManager it is disabled");
			isEnabled = false;
			return;
		}		
	}
	
	
	/// <summary>
	/// A failure while curCmd is null changes nothing. On success the next command is taken
	/// directly from the queue, without the network check that UnqueueCommand makes.
	/// </summary>
	private void onCmdFinish(bool res, string str) {
		if(!res) {
			if(curCmd!=null) {
				curCmd.attempt++;
				if(curCmd.attempt > MAX_ATTEMPS) {
					Debug.Log(String.Format("[SolnoLio] Cmd: {0} exceeds the number of attemps. " +
										"It will be removed from queue. Last error: {1}", curCmd.cmd, str));
					// After a drop, UnqueueCommand may leave the rest of the queue waiting if the
					// network is unreachable.
					UnqueueCommand();
				}
				else {
					// curCmd stays set during the wait, so Add calls made meanwhile only enqueue
					// and do not start a second send.
					Invoke("processCommand", WAIT_TIME_BETWEEN_ATTEMPS);
				}
			}
		}
		else {
			if(cmdQueue.Count>0) {
				// Replacing curCmd releases the finished command and sends the next one
				// immediately.
				curCmd = cmdQueue.Dequeue();
				processCommand();
			}
			else {
				Debug.Log(String.Format("[SolnoLio] No more commands to process."));
				// Clearing curCmd lets the next Add call restart sending through UnqueueCommand.
				curCmd = null;
			}
		}
	}
	
	/// <summary>
	/// If PlayerInfoManager.Instance is null (before the backend manager wakes) curCmd stays set and
	/// is sent again after the wait between attempts, so later Add calls queue behind it.
	/// </summary>
	private void processCommand(){
		if(PlayerInfoManager.Instance==null) {
			Invoke("processCommand", WAIT_TIME_BETWEEN_ATTEMPS);
			return;
		}
		
		
		if(curCmd!=null) {
			switch(curCmd.cmd) {
			case Cmd.ADD_PLAYER_INFO:
				// If a Cmd value were ever paired with a different class, this as cast would give
				// null and the field reads below would throw.
				CmdParamAddInfo addInfo = curCmd as CmdParamAddInfo;
				PlayerInfoManager.Instance.AddPlayerInfo(addInfo.playerId, addInfo.devId, addInfo.playerName, addInfo.playerUserName, 
					addInfo.isMale, addInfo.birthdate, addInfo.email,
					addInfo.location, addInfo.locId, 
					onCmdFinish);
				break;
			case Cmd.ADD_DEV_INFO:
				CmdParamDevInfo addDevInfo = curCmd as CmdParamDevInfo;
				PlayerInfoManager.Instance.AddDevInfo(addDevInfo.devId, addDevInfo.platformName, addDevInfo.modelName, addDevInfo.soVersion,
					onCmdFinish);
				break;
			case Cmd.ITEM_BUY:
				CmdParamItemBuy paramItemBuy = curCmd as CmdParamItemBuy;
				PlayerInfoManager.Instance.AddItemBuyInfo(paramItemBuy.devId, paramItemBuy.itemId, paramItemBuy.skPrice, onCmdFinish);
				break;
			case Cmd.VC_BUY:
				CmdParamVKBuy vkBuy = curCmd as CmdParamVKBuy;
				PlayerInfoManager.Instance.AddVirtualCurrencyBuyInfo(vkBuy.devId, vkBuy.itemId, vkBuy.price, onCmdFinish);
				break;
			case Cmd.INSERT_VAR:
				CmdParamInsertVar insertVar = curCmd as CmdParamInsertVar;
				PlayerInfoManager.Instance.InsertVar(insertVar.devId, insertVar.varName, insertVar.param1, insertVar.param2, insertVar.param3, onCmdFinish);
				break;
			case Cmd.UPDATE_VAR:
				CmdParamUpdateVar updateVar = curCmd as CmdParamUpdateVar;
				PlayerInfoManager.Instance.UpdateVar(updateVar.devId, updateVar.varName, updateVar.param1, updateVar.param2, updateVar.param3, onCmdFinish);
				break;
			case Cmd.SESSION_START:
				// SESSION_START is queued as a bare CmdParamCommon, so devId is its only data.
				PlayerInfoManager.Instance.PlayerSessionStart(curCmd.devId, onCmdFinish);
				break;
			case Cmd.ADD_PLAYER_STATS:
				CmdParamAddStats addStats = curCmd as CmdParamAddStats;
				PlayerInfoManager.Instance.AddPlayerStat(addStats.playerId, addStats.installDate, addStats.firstBuyDate, addStats.priceUSD, addStats.tapjoyValue, onCmdFinish);
				break;	
			}
		}
	}
	

	
	/// <summary>
	/// When the device has no network this leaves curCmd null and the queue as it is, so the next
	/// Add tries again, also after a dropped command.
	/// </summary>
	private void UnqueueCommand() {
		// Only NotReachable blocks; carrier and local-network reachability both go ahead.
		if(Application.internetReachability==NetworkReachability.NotReachable) {
			curCmd = null;
			return;
		}
		
		if(cmdQueue.Count>0) {
			curCmd = cmdQueue.Dequeue();		
			processCommand();
		}
		else {
			curCmd = null;
		}
	}

	public void AddPlayerInfo (string playerId, string devId, string playerName, string playerUserName,
	                           bool isMale, DateTime birthdate, string email,
	                           string location, string locId) {
		if(!isEnabled) {
			return;
		}
		
		// Enqueue first, then start only if idle. When a command is in flight, the new one waits
		// until onCmdFinish reaches it after the current one succeeds or is dropped.
		cmdQueue.Enqueue((new CmdParamAddInfo(playerId, devId, playerName, playerUserName, isMale, birthdate, email, location, locId)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}
	
	public void AddPlayerStats (string playerId, int installDate, int firstBuyDate, int priceUSD, int tapjoyValue) {
		if(!isEnabled) {
			return;
		}
		
		cmdQueue.Enqueue((new CmdParamAddStats(playerId, installDate, firstBuyDate, priceUSD, tapjoyValue)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}
	
	public void AddDevInfo (string devId, string platformName, string modelName, string soVersion) {
		if(!isEnabled) {
			return;
		}
		
		cmdQueue.Enqueue((new CmdParamDevInfo(devId, platformName, modelName, soVersion)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}
	
	public void AddItemBuyInfo (string devId, int itemId, int skPrice) {
		if(!isEnabled) {
			return;
		}
		
		cmdQueue.Enqueue((new CmdParamItemBuy(devId, itemId, skPrice)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}

	public void AddVirtualCurrencyBuyInfo (string devId, int vcItemId, float price) {
		if(!isEnabled) {
			return;
		}
		
		cmdQueue.Enqueue((new CmdParamVKBuy(devId, vcItemId, price)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}

	
	public void InsertVar(string devId, string varName, string varParam1, string varParam2, string varParam3) {
		if(!isEnabled) {
			return;
		}
		
		cmdQueue.Enqueue((new CmdParamInsertVar(devId, varName, varParam1, varParam2, varParam3)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}

	public void UpdateVar(string devId, string varName, string varParam1, string varParam2, string varParam3) {
		if(!isEnabled) {
			return;
		}
		
		cmdQueue.Enqueue((new CmdParamUpdateVar(devId, varName, varParam1, varParam2, varParam3)) as CmdParamCommon);
		if(curCmd==null) {
			UnqueueCommand();
		}
	}
	
	public void PlayerSessionStart(string devId) {
		if(!isEnabled) {
			return;
		}	
		
		cmdQueue.Enqueue(new CmdParamCommon(Cmd.SESSION_START, devId));
		if(curCmd==null) {
			UnqueueCommand();
		}		
	}
	
	/// <summary>
	/// Session end is not queued: it goes out at once, ahead of any commands still waiting, and
	/// takes no completion callback.
	/// </summary>
	public void PlayerSessionEnd() {
		if(!isEnabled) {
			return;
		}			
		
		// Before PlayerInfoManager exists, the session end is skipped and not kept for later.
		if(PlayerInfoManager.Instance==null) {
			return;
		}
		PlayerInfoManager.Instance.PlayerSessionEnd();	
	}
	
}
