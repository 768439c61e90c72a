using UnityEngine;

/// <summary>
/// Syncs the player's GameData with the cloud store while enabled: on its first frame, then every
/// SyncInterval seconds, one sync at a time. SyncEvent gets each result. GameLogic turns it off
/// for a run.
/// </summary>
public class GD_SyncManager : MonoBehaviorSingleton<GD_SyncManager> {

	public float SyncInterval = 60f;

	public event GameData.OnWebDataStoreRes SyncEvent;

	private bool syncEnabled = true;
	private bool syncing = false;
	private float nextSyncTime = 0f;

	public void SetEnable(bool enable) {
		syncEnabled = enable;
	}

	private void Update() {
		if (syncEnabled && !syncing && Time.realtimeSinceStartup >= nextSyncTime) {
			syncing = true;
			nextSyncTime = Time.realtimeSinceStartup + SyncInterval;
			PlayerAccount.GameData.Sync(OnSync);
		}
	}

	private void OnSync(bool res) {
		syncing = false;
		if (SyncEvent != null) {
			SyncEvent(res);
		}
	}
}
