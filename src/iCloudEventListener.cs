/*
 * Subscribes to the static cloud key-value change event while enabled and logs each changed key;
 * unsubscribing in OnDisable keeps a disabled or destroyed listener off that event.
 */
using UnityEngine;
using System.Collections;

public class iCloudEventListener : MonoBehaviour {
	public iCloudEventListener () {}

	private void OnEnable() {
		iCloudManager.keyValueStoreDidChangeEvent += keyValueStoreDidChangeEvent;
	}
	private void OnDisable() {
		iCloudManager.keyValueStoreDidChangeEvent -= keyValueStoreDidChangeEvent;
	}

	/*
	 * Called when there is a change in the cloud
	 */ 
	private void keyValueStoreDidChangeEvent(ArrayList keys)
	{
		Debug.Log("keyValueStoreDidChangeEvent.  changed keys: ");
		foreach(string key in keys){
			Debug.Log(key);
		}
	}
}
