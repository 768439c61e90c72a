using UnityEngine;

/// <summary>
/// The cloud store of the saved game, the one SolnoLioConfig names for the running platform
/// (iCloud's key-value store or Google Play Games' cloud save). With none, calls answer false.
/// The store is chosen again when another SolnoLioConfig is found.
/// </summary>
public class SolnoLioDataStore {

	private static SolnoLioConfig config;
	private static iDataStore dataStore;

	public static void ReadData(BackendRes ber) {
		iDataStore ds = GetDataStore();
		if (ds != null) {
			ds.ReadData(Social.localUser.id, ber);
		} else if (ber != null) {
			ber(false, "No data store");
		}
	}

	/// <summary>
	/// overwrite: the data replaces the cloud copy. The stores keep one whole value, so every
	/// write does.
	/// </summary>
	public static void WriteData(string data, bool overwrite, BackendRes ber) {
		iDataStore ds = GetDataStore();
		if (ds != null) {
			ds.WriteData(Social.localUser.id, data, ber);
		} else if (ber != null) {
			ber(false, "No data store");
		}
	}

	private static iDataStore GetDataStore() {
		SolnoLioConfig current = (SolnoLioConfig)Object.FindObjectOfType(typeof(SolnoLioConfig));
		if (!ReferenceEquals(current, config)) {
			if (dataStore != null) {
				dataStore.OnDisable();
			}
			config = current;
			dataStore = null;
			if (config != null) {
				SolnoLioWebDataStoreType type = GetDataStoreType(config);
				if (type == SolnoLioWebDataStoreType.ICLOUD) {
					dataStore = new iCloudDataStore();
				} else if (type == SolnoLioWebDataStoreType.GPGS) {
					dataStore = new GPGSDataStore();
				}
				if (dataStore != null) {
					dataStore.OnEnable();
				}
			}
		}
		return dataStore;
	}

	private static SolnoLioWebDataStoreType GetDataStoreType(SolnoLioConfig config) {
		if (Application.isEditor) {
			return config.webDSEditor;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return config.webDSIOS;
		} else if (Application.platform == RuntimePlatform.Android) {
			return config.webDSAndroid;
		} else if (Application.platform == RuntimePlatform.WP8Player) {
			return config.webDSWP8;
		} else if (Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64
				|| Application.platform == RuntimePlatform.MetroPlayerX86) {
			return config.webDSWin8;
		} else if (Application.platform == RuntimePlatform.BlackBerryPlayer) {
			return config.webDSBlackberry;
		}
		return SolnoLioWebDataStoreType.DISABLED;
	}
}
