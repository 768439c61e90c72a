using UnityEngine;
using System.Collections;

/// <summary>
/// Stores the whole saved-data string under the single iCloud key "data". No method uses the
/// username argument, so every player on the device shares one value.
/// </summary>
public class iCloudDataStore : iDataStore {

	// The callback to be called when new data has arrived.
	private OnNewDataArrivedFromDataStore onNewDataArrived;
	
	public iCloudDataStore(){}

	public void OnEnable () {
		Debug.Log("iCloudDataStore.OnEnable");
		// Subscribes to a static event, so OnDisable must remove this same handler. Otherwise the
		// event keeps this store referenced and keeps calling it.
		iCloudManager.keyValueStoreDidChangeEvent += keyValueStoreDidChangeEvent;
		
		// Always a good idea to sync before using values from the cloud, 
		// especially if you haven't accessed iCloud for a while!
		iCloudBinding.synchronize();
	}
	public void OnDisable () {
		Debug.Log("iCloudDataStore.OnDisable");
		iCloudManager.keyValueStoreDidChangeEvent -= keyValueStoreDidChangeEvent;
	}
	public void Update () {}
	public void ReadData(string username, BackendRes ber){
		iCloudBinding.synchronize();
		// Synchronizes first so the read sees the latest cloud value. The callback always reports
		// success, whatever the key holds.
		string s = iCloudBinding.stringForKey("data");
		if (ber == null) Debug.Log("ber is null");
		if (ber != null) ber(true, s);
	}
	public void WriteData(string username, string data, BackendRes ber){
		iCloudBinding.setString(data, "data");
		if (ber != null) ber(true, string.Empty);
	}
	public bool IsAvailable(){
		return iCloudBinding.isiCloudAvailable();
	}
	
	public void RemoveData(string username, BackendRes ber){
		iCloudBinding.removeObjectForKey("data");
		if (ber != null) ber(true, string.Empty);
	}

	public bool IsUserAuthenticated(){
		return iCloudBinding.isiCloudAvailable();
	}

	public void SetTestUserName(string un){
	}

    /*
	 * Called when there is a change in the cloud
	 */ 
	private void keyValueStoreDidChangeEvent(ArrayList keys){
		if (onNewDataArrived != null){
			onNewDataArrived();
		}
	}

	public void SetNewDataArrivedFromDataStoreCallback(OnNewDataArrivedFromDataStore cb){
		onNewDataArrived = cb;
	}
}
