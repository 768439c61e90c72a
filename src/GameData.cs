/*
 * Holds the player's saved state (level, currencies, items, missions and mob results) and moves it
 * between memory, PlayerPrefs and a cloud store. Each save, load or sync is a chain of GD_*
 * commands, where each success callback builds and runs the next command and each failure callback
 * ends the chain. Local saves go serialize, JSON, pack, EncryptLocal, base64, and loads reverse
 * that. Cloud sync decodes the server copy, compares it with a fresh local serialization, merges
 * when they differ, loads the result and writes it back with EncryptServer. Cash and item changes
 * collect in the *Action fields until a successful cloud write clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;

public class GameData : GameDataBase<GameData> {

	public const int MAX_LEVEL = 50;
	public const int FIRST_LEVEL = 0;

	public bool PendingEarningHardCash = false;
	public int PendingEarning = 0;

	public int ItemId = 0;

	public List<ItemData> PurchasedItems = new List<ItemData>();

	public DateTime LastDailyReward = DateTime.MinValue;
	public int ConsecutiveDays = 0;
	public int Highscore = 0;
	public bool HighscoreSent = false;

	public DateTime LastTwitterDate = DateTime.MinValue;

	public DateTime LastFacebookDate = DateTime.MinValue;

	public const int MIN_BONUS_CAP = 2;
	public const int MAX_BONUS_CAP = 5;

	private int level;

	private int versusSinglePlayerStage;

	private int playedMultiplayerMatchesCount;

	/// <summary>
	/// Starts as DateTime.MinValue, so the first one-day check always finds a day has passed.
	/// </summary>
	private DateTime lastPlayedMultiplayerMatchesCountResetDate;

	public int MaxMultiplayerMatchesPerDay = 5;
	public int MultiplayerMatchCostInGems = 1;

	private float percent = 1f;

	public delegate void OnPlayerMoneyChange(int money);
	public event OnPlayerMoneyChange PlayerSoftCashChangeEvent;
	public event OnPlayerMoneyChange PlayerHardCashChangeEvent;

	public delegate void OnMultiplayerMatchesCountChange(int count);
	public event OnMultiplayerMatchesCountChange MultiplayerMatchesCountChangeEvent;

	/// <summary>
	/// Net item-count changes per item id that have not yet reached the server. ClearActions
	/// removes the part that was sent.
	/// </summary>
	public Dictionary<int, ConsumableAction> ConsumableActions = new Dictionary<int, ConsumableAction>();

	/// <summary>
	/// Collect the change made by each PlayerSoftCash or PlayerHardCash assignment, and reset to 0
	/// after a successful cloud write.
	/// </summary>
	public CashAction SoftCashAction = new CashAction(0);
	public CashAction HardCashAction = new CashAction(0);
	public XPAction XPAction = new XPAction(0);

	public int BonusCap = MIN_BONUS_CAP;

	public List<int> CompletedMissions = new List<int>();

	public class CompletedMob {
		public int id;
		public int end;
		public bool removed;
	}
	public List<CompletedMob> CompletedMobs = new List<CompletedMob>();

	public class ItemData {
		public int Id;
		public int Upgrade;
		public int Count;
	}

	public class MissionProgress {
		public int id;
		public int progress;
		public int difficulty;
		public int iteration;
		public float percent;
	}

	/// <summary>
	/// OnEncodeToBase64 returns whatever the encode callbacks stored here by the time Execute
	/// returns. Both error callbacks reset it to empty.
	/// </summary>
	private string base64 = string.Empty;
	private string serverJson = string.Empty;

	/// <summary>
	/// XOR masks for the cash fields. The stored field holds value ^ key, so starting it at the key
	/// itself makes the decoded balance 0.
	/// </summary>
	private const int softCashEncryptionKey = 2894323;
	private const int hardCashEncryptionKey = 9759238;

	private int encryptedPlayerSoftCash = softCashEncryptionKey;
	private int encryptedPlayerHardCash = hardCashEncryptionKey;

	/// <summary>
	/// encryptionKey is used on its own for server data. localEncryption is combined with it for
	/// PlayerPrefs data and defaults lazily to the device identifier.
	/// </summary>
	private string encryptionKey;
	private string localEncryption;

	public int MissionsIteration = 0;
	public MissionProgress[] ActiveMissionProgress = null;

	private int currentXP = 0;

	public delegate void OnWebDataStoreRes(bool result);
	private OnWebDataStoreRes onWebDataStoreRes = null;

	public GameData (string encryptionKey, string localEncryption = null) {
		this.localEncryption = localEncryption;
		// Runs GzipStreamUtil.Init each time an instance is built. The base constructor has
		// already registered this object as Instance by then.
		GzipStreamUtil.Init();
		this.encryptionKey = encryptionKey;
	}

	public int Level {
		get { return level; }
		// Clamps to FIRST_LEVEL..MAX_LEVEL: setting 57 stores 50, and setting -3 stores 0.
		set { level = value;
			if (level > MAX_LEVEL) {
				level = MAX_LEVEL;
			} else if (level < FIRST_LEVEL) {
				level = FIRST_LEVEL;
			}
		}
	}

	public int VersusSinglePlayerStage {
		get {
			return versusSinglePlayerStage;
		}
		set {
			versusSinglePlayerStage = value;
		}
	}

	public int PlayedMultiplayerMatchesCount {
		get {
			// Reads as 0 once a full day has passed since the reset date, but leaves the stored
			// count unchanged. The actual reset happens in IncrementPlayedMultiplayerMatchesCount.
			if ((DateTime.Now - lastPlayedMultiplayerMatchesCountResetDate).TotalDays >= 1)
					return 0;
			return playedMultiplayerMatchesCount;
		}
		set {
			playedMultiplayerMatchesCount = value;
		}
	}

	public int AvailableMultiplayerMatchesCount {
		get {
			// Never negative: with 5 allowed and 7 played this gives max(-2, 0) = 0.
			return Math.Max (MaxMultiplayerMatchesPerDay - PlayedMultiplayerMatchesCount, 0);
		}
	}

	public DateTime LastPlayedMultiplayerMatchesCountResetDate {
		get {
			return lastPlayedMultiplayerMatchesCountResetDate;
		}
		set {
			lastPlayedMultiplayerMatchesCountResetDate = value;
		}
	}

	public void IncrementPlayedMultiplayerMatchesCount () {
		// Opens a new window starting now when the old one is at least a day old, so the increment
		// below counts as that day's first match.
		if ((DateTime.Now - lastPlayedMultiplayerMatchesCountResetDate).TotalDays >= 1) {
			lastPlayedMultiplayerMatchesCountResetDate = DateTime.Now;
			playedMultiplayerMatchesCount = 0;
		} 

		++playedMultiplayerMatchesCount;
		SendMultiplayerMatchesCountChangedEvent ();
	}

	public void SendMultiplayerMatchesCountChangedEvent () {
		if (MultiplayerMatchesCountChangeEvent != null) {
			// Passes the stored field, not the day-aware property.
			MultiplayerMatchesCountChangeEvent (playedMultiplayerMatchesCount);
		}
	}

	public float Percent {
		set {
			percent = value;
		} get {
			return percent;
		}
	}

	private int playerSoftCash {
		get {
			// Decodes by XOR with the same key used to encode, because (v ^ k) ^ k == v.
			return (encryptedPlayerSoftCash ^ softCashEncryptionKey);
		} set {
			encryptedPlayerSoftCash = (value ^ softCashEncryptionKey);
		}
	}

	private int playerHardCash {
		get {
			return (encryptedPlayerHardCash ^ hardCashEncryptionKey);
		} set {
			encryptedPlayerHardCash = (value ^ hardCashEncryptionKey);
		}
	}

	private string LocalEncryption {
		get {
			if (localEncryption == null) {
				// Falls back to SystemInfo.deviceUniqueIdentifier unless a value was passed to the
				// constructor.
				localEncryption = SystemInfo.deviceUniqueIdentifier;
			}
			return localEncryption;
		}
	}

	public int GetHighscore() {
		return Highscore;
	}

	public void SetHighscore(int score) {
		Highscore = score;
	}

	public void ClearCompletedMobs() {
		CompletedMobs.Clear();
	}

	public void AddOrUpdateCompletedMob(int id, int end, bool removed) {
		// Updates in place when the id exists, so this method never adds a second entry for an id.
		CompletedMob mob = GetCompletedMob(id);
		if (mob == null) {
			mob = new CompletedMob();
			mob.id = id;
			mob.end = end;
			mob.removed = removed;
			CompletedMobs.Add(mob);
		} else {
			mob.removed = removed;
			mob.end = end;
		}	
	}

	private bool IsMobAlreadyCompleted(int id) {
		return (GetCompletedMob(id) != null);
	}

	private CompletedMob GetCompletedMob(int id) {
		// Linear search that returns the first entry with a matching id.
		foreach (CompletedMob mob in CompletedMobs) {
			if (mob.id == id) {
				return mob;
			}
		}
		return null;
	}

	public int[] GetCompletedMissions() {
		return CompletedMissions.ToArray();
	}

	public void SetCompletedMissions(Mission[] completedMissions) {
		// Clears first and then skips repeated ids, so the list mirrors the given missions without
		// duplicates.
		CompletedMissions.Clear();
		foreach (Mission m in completedMissions) {
			if (!CompletedMissions.Contains(m.id)) {
				CompletedMissions.Add(m.id);
			}
		}
	}

	public void SetMissionComplete(int id) {
		if (!CompletedMissions.Contains(id)) {
			CompletedMissions.Add(id);
		}
	}

	public void SetActiveMissionsCount(int count) {
		// Allocates count empty slots. Each slot stays null until SetActiveMissionProgress fills
		// it.
		ActiveMissionProgress = new MissionProgress[count];
	}

	public void SetActiveMissionProgress(int idx, int missionId, int difficulty, int iteration, int progress, float percent) {
		if (ActiveMissionProgress != null) {
			// Ignores the call when no slots were allocated or idx lies outside them.
			if (idx >= 0 && idx < ActiveMissionProgress.Length) {
				ActiveMissionProgress[idx] = new MissionProgress();
				ActiveMissionProgress[idx].id = missionId;
				ActiveMissionProgress[idx].difficulty = difficulty;
				ActiveMissionProgress[idx].iteration = iteration;
				ActiveMissionProgress[idx].progress = progress;
				ActiveMissionProgress[idx].percent = percent;
			}
		}
	}

	public void SetActiveMissionProgress(int idx, Mission mission) {
		if (ActiveMissionProgress != null) {
			if (idx >= 0 && idx < ActiveMissionProgress.Length) {
				ActiveMissionProgress[idx] = new MissionProgress();
				ActiveMissionProgress[idx].id = mission.id;
				ActiveMissionProgress[idx].difficulty = mission.difficulty;
				ActiveMissionProgress[idx].iteration = mission.iteration;
				ActiveMissionProgress[idx].progress = mission.progress;
				// Leaves percent at 0 when ParameterAmount is 0, which avoids dividing by zero.
				// Progress 3 with an amount of 4 gives 0.75.
				if (mission.ParameterAmount != 0) {
					ActiveMissionProgress[idx].percent = (float)mission.progress / (float)mission.ParameterAmount;
				} 
			}
		}
	}

	public MissionProgress[] GetActiveMissionProgress() {
		return ActiveMissionProgress;
	}

	public MissionProgress GetActiveMissionsProgress(int idx) {
		if (ActiveMissionProgress != null) {
			// Returns null both for an out-of-range index and for a slot that was never filled.
			if (idx >= 0 && idx < ActiveMissionProgress.Length) {
				return ActiveMissionProgress[idx];
			} 
		} 
		return null;
	}

	public int CurrentXP {
		get { return currentXP; }
		set { currentXP = value;  }
	}

	public int PlayerSoftCash {
		get {
			return playerSoftCash;
		} set {
			// Clamps negatives to 0, then adds the change to SoftCashAction before storing,
			// because PlayerSoftCash still returns the old balance at that point. Going from 100
			// to 70 adds -30. Setting -10 stores 0 and adds -100.
			int oldValue = value;
			if (oldValue < 0) {
				oldValue = 0;
			}
			SoftCashAction.Cash += oldValue - PlayerSoftCash;
			SetPlayerSoftCash(oldValue);
		}
	}

	public void SetPlayerSoftCash(int money) {
		// Stores without clamping and without recording a delta, then raises the event.
		playerSoftCash = money;
		SendPlayerSoftCashEvent();
	}

	public void SetPlayerSoftCashWithoutEvent(int money) {
		// Uses the same clamping and delta tracking as the PlayerSoftCash setter, but raises no
		// event.
		int oldValue = money;
		if (oldValue < 0) {
			oldValue = 0;
		}
		SoftCashAction.Cash += (oldValue - PlayerSoftCash);
		playerSoftCash = oldValue;
	}

	public void SendPlayerSoftCashEvent() {
		if (PlayerSoftCashChangeEvent != null) {
			PlayerSoftCashChangeEvent(playerSoftCash);
		}
	}

	public int PlayerHardCash { 
		get {
			return playerHardCash;
		} set {
			// Follows the same rules as the soft cash setter, with the change recorded in
			// HardCashAction.
			int oldValue = value;
			if (oldValue < 0) {
				oldValue = 0;
			}
			HardCashAction.Cash += oldValue - PlayerHardCash;
			SetPlayerHardCash(oldValue);
		}
	}

	public void SetPlayerHardCash(int money) {
		playerHardCash = money;
		SendPlayerHardCashEvent();
	}

	public void SetPlayerHardCashWithoutEvent(int money) {
		int oldValue = money;
		if (oldValue < 0) {
			oldValue = 0;
		}
		HardCashAction.Cash += (oldValue - PlayerHardCash);
		playerHardCash = oldValue;
	}

	public void SendPlayerHardCashEvent() {
		if (PlayerHardCashChangeEvent != null) {
			PlayerHardCashChangeEvent(playerHardCash);
		}
	}

	public delegate void OnInventoryChange(int id);
	public event OnInventoryChange InventoryChangeEvent;

	public void SetBonusCap(int bonusCap) {
		BonusCap = bonusCap;
		// Caps only from above; values below MIN_BONUS_CAP are stored as given.
		if (BonusCap > MAX_BONUS_CAP)
			BonusCap = MAX_BONUS_CAP;
	}

	public void AddItemWithoutEvent(int id, int upgrades, int count) {
		// count is the new total, not an increment. With 3 owned and count 5, the item is set to 5
		// and ConsumableActions records +2. When count is 0 or less the item is still overwritten,
		// but nothing is recorded.
		ItemData idata = GetItem(id);
		int incCount = count;
		if (idata != null) {
			incCount -= idata.Count;
		}
		AddItemsWithoutCounting(id, upgrades, count);
		if (count > 0) {
			if (!ConsumableActions.ContainsKey(id)) {
				ConsumableActions[id] = new ConsumableAction(id, incCount);
			} else {
				ConsumableActions[id].Count += incCount;
			}
		}
	}

	public void AddItemsWithoutCounting(int id, int upgrades, int count) {
		// Overwrites the upgrades and count of an existing entry, creating the entry first if the
		// id is new. No delta is recorded.
		ItemData idata = GetItem(id);
		if (idata == null) {
			idata = new ItemData();
			PurchasedItems.Add(idata);
		}
		idata.Id = id;
		idata.Upgrade = upgrades;
		idata.Count = count;
	}

	public void PurchaseItem(int id, int upgrades, int count) {
		AddItemWithoutEvent(id, upgrades, count);
		if (InventoryChangeEvent != null) {
			InventoryChangeEvent(id);
		}
	}

	public int ConsumeItem(int id) {
		// Lowers the count by one without going below 0. It records -1 in ConsumableActions
		// whenever the item exists. The event fires and 0 is returned even for an unknown id.
		ItemData idata = GetItem(id);
		int count = 0;
		if (idata != null) {
			count = idata.Count - 1;
			if (count < 0) {
				count = 0;
			}
			idata.Count = count;
			if (!ConsumableActions.ContainsKey(id)) {
				ConsumableActions[id] = new ConsumableAction(id, -1);
			} else {
				ConsumableActions[id].Count--;
			}
		}
		if (InventoryChangeEvent != null) {
			InventoryChangeEvent(id);
		}
		return count;
	}

	public int GetItemUpgrades(int id) {
		ItemData idata = GetItem(id);
		if (idata != null) {
			return idata.Upgrade;
		}
		return 0;
	}

	public int GetItemCount(int id) {
		ItemData idata = GetItem(id);
		if (idata != null) {
			return idata.Count;
		}
		return 0;
	}

	public bool IsItemPurchased(int id) {
		return (GetItem(id) != null);
	}

	public ItemData GetItem(int id) {
		// Linear search that returns the first entry with a matching id.
		foreach (ItemData idata in PurchasedItems) {
			if (idata.Id == id) {
				return idata;
			}
		}
		return null;
	}

	protected override string OnEncodeToBase64() {
		// Each failing step sets base64 to empty, and the field's value after Execute is what the
		// caller gets.
		new GD_SerializeCommand(this, OnSerializeSuccess, OnEncodeError).Execute();
		return base64;
	}

	private void OnSerializeSuccess(object serialized) {
		string json = MiniJSON.jsonEncode(serialized);
		new GD_PackCommand(this, json, OnPackSuccess, OnEncodeError).Execute();
	}

	private void OnPackSuccess(byte[] packed) {
		byte[] encrypted = EncryptLocal(packed);
		new GD_EncodeCommand(this, encrypted, OnEncodeSuccess, OnEncodeError).Execute();
	}

	private void OnEncodeSuccess(string base64) {
		this.base64 = base64;
	}

	private void OnEncodeError(string error) {
		base64 = string.Empty;
	}

	protected override void OnDecodeFromBase64(string base64) {
		// Reverses the local encode chain and deserializes into this object. OnDeserializeSuccess
		// adds no further step.
		new GD_DecodeCommand(this, base64, OnDecodeSuccess, OnDecodeError).Execute();
	}

	private void OnDecodeSuccess(byte[] packed) {
		byte[] decrypted = DecryptLocal(packed);
		new GD_UnpackCommand(this, decrypted, OnUnpackSuccess, OnDecodeError).Execute();
	}

	private void OnUnpackSuccess(string json) {
		object serialized = MiniJSON.jsonDecode(json);
		new GD_DeserializeCommand(this, serialized, OnDeserializeSuccess, OnDecodeError).Execute();
	}

	private void OnDeserializeSuccess(GameData gd) {
		
	}

	private void OnDecodeError(string error) {
		base64 = string.Empty;
	}

	public void Save() {
		Save (false);
	}

	public void Save(bool force) {
		// Uses the key GameData_<id> when a social user id is available and the shared GameData
		// key otherwise. Load picks its key the same way, so the two must stay in step.
		string key = "GameData";
		if (Social.localUser.id != null && Social.localUser.id != string.Empty) {
			key = string.Format("GameData_{0}", Social.localUser.id);
		}
		PlayerPrefsWrapper.SetString(key, EncodeToBase64());
	}

	public void Load() {
		string key = "GameData";
		if (Social.localUser.id != null && Social.localUser.id != string.Empty) {
			key = string.Format("GameData_{0}", Social.localUser.id);
		}
		string base64 = PlayerPrefsWrapper.GetString(key, string.Empty);
		// A missing or empty entry leaves the in-memory data untouched.
		if (base64 != string.Empty) {
			DecodeFromBase64(base64);
		}
	}

	public void ForceWriteToServer() {

		// Clears the sync callback, then serializes, packs, server-encrypts and writes without
		// reading or merging the server copy.
		onWebDataStoreRes = null;
		new GD_SerializeCommand(this, OnSerializeFinalVersionSuccess, OnMergeError).Execute();
	}

	public void Sync(OnWebDataStoreRes onSync) {
		onWebDataStoreRes = onSync;
		// Reports false at once when cloud use is off or there is no network.
		if (ConfigParams.Instance.useCloud && Application.internetReachability != NetworkReachability.NotReachable) {
			SolnoLioDataStore.ReadData (OnReadData);
		} else {
			if (onWebDataStoreRes != null) {
				onWebDataStoreRes (false);
			}
		}
	}

	private Dictionary<int, int> lastConsumableActions;

	/// <summary>
	/// Merges a server payload the caller already holds. It reuses whatever onWebDataStoreRes the
	/// last Sync(callback) or ForceWriteToServer left behind.
	/// </summary>
	public void Sync (string playerGameData)
	{
		// Snapshots each item's pending count so that ClearActions later removes only what this
		// sync sent. Changes recorded after this point are kept.
		lastConsumableActions = new Dictionary<int, int> ();
		foreach (ConsumableAction a in ConsumableActions.Values) {
			lastConsumableActions [a.Id] = a.Count;
		}

		new GD_DecodeCommand (this, playerGameData, OnDecodeServerSuccess, OnMergeError).Execute ();
	}

	private void OnReadData (bool res, string base64)
	{
		lastConsumableActions = new Dictionary<int, int> ();
		foreach (ConsumableAction a in ConsumableActions.Values) {
			lastConsumableActions [a.Id] = a.Count;
		}
		if (res) {
			// An empty server copy leaves nothing to merge, so the local data is written up
			// directly.
			if (base64 == null || base64 == string.Empty) {
				new GD_SerializeCommand (this, OnSerializeFinalVersionSuccess, OnMergeError).Execute ();
			} else {
				new GD_DecodeCommand (this, base64, OnDecodeServerSuccess, OnMergeError).Execute ();
			}
		} else {
			if (onWebDataStoreRes != null) {
				onWebDataStoreRes (false);
			}
			// A read that fails with this exact message is treated as having no server copy yet.
			// The local data is then written after false has already been reported, and
			// ForceWriteToServer nulls the callback so there is no second report.
			if (base64 == "State key not found") {
				Debug.Log ("Key not found, forcing writing to cloud...");
				ForceWriteToServer ();
			}
		}
	}

	private object serverSide;
	private object local;

	private void OnDecodeServerSuccess(byte[] packed) {
		// Server data is decrypted with encryptionKey alone, not with the device-bound local key.
		byte[] decrypted = DecryptServer (packed);
		new GD_UnpackCommand(this, decrypted, OnUnpackServerSuccess, OnMergeError).Execute();
	}

	private void OnUnpackServerSuccess(string json) {
		serverJson = json;
		serverSide = MiniJSON.jsonDecode(serverJson);
		new GD_SerializeCommand(this, OnSerializeLocalSuccess, OnMergeError).Execute();
	}

	private void OnSerializeLocalSuccess(object local) {
		this.local = local;
		// Compares the fresh local serialization with the server object; true means they match.
		new GD_CompareCommand(this, local, serverSide, OnCompareResult).Execute();
	}

	private void OnCompareResult(bool result) {
		// Only differing copies are merged. A match goes to OnMergeError, so the caller hears
		// false, and neither a write nor ClearActions happens.
		if (!result) {
			new GD_MergeCommand(this, serverSide, local, OnMergeSuccess, OnMergeError).Execute();
		} else {
			OnMergeError("OnSerializeLocalSuccess: No merge needed...");
		}
	}

	private void OnMergeSuccess(object final) {
		new GD_DeserializeCommand(this, final, OnDeserializeMergeSuccess, OnMergeError).Execute();
	}

	private void OnDeserializeMergeSuccess(GameData gd) {
		// Serializes the object again after the merged data is loaded, so the upload carries
		// exactly what deserialization kept.
		new GD_SerializeCommand(this, OnSerializeFinalVersionSuccess, OnMergeError).Execute ();
	}

	private void OnSerializeFinalVersionSuccess(object obj) {
		string json = MiniJSON.jsonEncode(obj);
		new GD_PackCommand(this, json, OnPackFinalSuccess, OnMergeError).Execute();
	}

	private void OnPackFinalSuccess(byte[] packed) {
		byte[] encrypted = EncryptServer(packed);
		new GD_EncodeCommand(this, encrypted, OnEncodeFinalSuccess, OnMergeError).Execute();
	}

	private void OnEncodeFinalSuccess(string base64) {
		// Checks the same conditions as Sync before writing; if they fail, the caller gets false.
		if (ConfigParams.Instance.useCloud && Application.internetReachability != NetworkReachability.NotReachable) {
			SolnoLioDataStore.WriteData(base64, true, OnWriteToServer);
		} else {
			if (onWebDataStoreRes != null) {
				onWebDataStoreRes(false);
			}
		}
	}

	private void ClearActions() {
		// Subtracts the sync-start snapshot from each pending count and drops entries that reach
		// 0. A snapshot of 3 against a current +5 leaves +2 for the next sync. Cash deltas are
		// zeroed outright, and the data is then saved locally.
		if (lastConsumableActions != null) {
			foreach (int id in lastConsumableActions.Keys) {
				if (ConsumableActions.ContainsKey(id)) {
					ConsumableActions[id].Count -= lastConsumableActions[id];
				}
			}
			Dictionary<int, ConsumableAction> test = new Dictionary<int, ConsumableAction>();
			foreach (ConsumableAction ca in ConsumableActions.Values) {
				if (ca.Count != 0) {
					test [ca.Id] = ca;
				}
			} 
			ConsumableActions = test;
		}
		SoftCashAction.Cash = 0;
		HardCashAction.Cash = 0;
		Save();
	}

	private void OnWriteToServer(bool res, string data) {
		// Pending actions are cleared only after a confirmed write; a failed write keeps them.
		if (res) {
			ClearActions();
			if (onWebDataStoreRes != null) {
				onWebDataStoreRes(true);
			}
		} else {
			if (onWebDataStoreRes != null) {
				onWebDataStoreRes(false);
			}
		}
	}

	/// <summary>
	/// Every failure in the sync chain, including the no-merge-needed case, reaches the caller as
	/// false.
	/// </summary>
	private void OnMergeError(string error) {
		if (onWebDataStoreRes != null) {
			onWebDataStoreRes(false);
		}
	}

	protected override byte[] EncryptServer(byte[] data) {
		return XOREncryption.Encrypt(data, encryptionKey);
	}

	protected override byte[] DecryptServer(byte[] data) {
		return XOREncryption.Decrypt(data, encryptionKey);
	}

	protected override byte[] EncryptLocal(byte[] data) {
		// Derives the local key from encryptionKey and LocalEncryption, and DecryptLocal derives
		// it the same way, so saving and loading must see the same LocalEncryption.
		string localKey = XOREncryption.Encrypt(encryptionKey, LocalEncryption);
		return XOREncryption.Encrypt (data, localKey);
	}

	protected override byte[] DecryptLocal(byte[] data) {
		string localKey = XOREncryption.Encrypt(encryptionKey, LocalEncryption);
		return XOREncryption.Decrypt(data, localKey);
	}
}
