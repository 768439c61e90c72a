/*
 * When enabled, logs a warning banner and overwrites the saved "MissionManagerProgress" entry with
 * an empty byte array, then saves preferences.
 */
using UnityEngine;

public class MissionClearProgress : MonoBehaviour {
	
	public void OnEnable() {
		Debug.LogWarning("-------------------------");
		Debug.LogWarning("-------------------------");
		Debug.LogWarning("CLEANING MISSION PROGRESS");
		Debug.LogWarning("-------------------------");
		Debug.LogWarning("-------------------------");
		PlayerPrefsWrapper.SetByteArray("MissionManagerProgress", new byte[0]);
		PlayerPrefsWrapper.Save();
	}
}
