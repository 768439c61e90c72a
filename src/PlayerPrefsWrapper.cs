/*
 * Passes calls straight through to Unity PlayerPrefs and adds byte-array storage as base64 text
 * through StringUtil.
 */
using UnityEngine;

public class PlayerPrefsWrapper {

	public static void SetString(string key, string val) {
		PlayerPrefs.SetString(key, val);	
	}

	public static void SetInt(string key, int val) {
		PlayerPrefs.SetInt(key, val);	
	}

	public static void SetFloat(string key, float val) {
		PlayerPrefs.SetFloat(key, val);	
	}

	public static void SetByteArray(string key, byte[] val) {
		PlayerPrefs.SetString(key, StringUtil.EncodeTo64(val));
	}

	public static string GetString(string key, string defValue) {
		return PlayerPrefs.GetString(key, defValue);
	}

	public static int GetInt(string key, int defValue) {
		return PlayerPrefs.GetInt(key, defValue);
	}

	public static byte[] GetByteArray(string key, byte[] defValue) {
		string val = PlayerPrefs.GetString(key, string.Empty);
		// A missing key and a stored empty string both return defValue instead of being decoded.
		if (val == string.Empty) {
			return defValue;
		}
		return StringUtil.DecodeFrom64ToByteArray(val);
	}

	public static float GetFloat(string key, float defValue) {
		return PlayerPrefs.GetFloat(key, defValue);
	}

	public static void DeleteAll() {
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key) {
		PlayerPrefs.DeleteKey(key);
	}

	public static bool HasKey(string key) {
		return PlayerPrefs.HasKey(key);
	}

	/// <summary>
	/// Flushes pending PlayerPrefs writes to disk; none of the setters above call it.
	/// </summary>
	public static void Save() {
		PlayerPrefs.Save();
	}
}
