/*
 * Serves as the base for the single game-data object. The constructor registers the newest
 * instance as Instance and logs an error if one already existed. EncodeToBase64 and
 * DecodeFromBase64 forward to the subclass. The four encrypt and decrypt hooks return data
 * unchanged unless a subclass overrides them.
 */
using UnityEngine;

public abstract class GameDataBase<T> where T : GameDataBase<T> {
	
	public const string Magic = "DDL";

	public const string EncryptionMagic = "Telvenia";
	
	private static T instance;
	public static T Instance
	{ 
		get
		{ 
			return instance; 
		} 
	}

	// Constructor
	public GameDataBase() {
		if(instance != null)
			Debug.LogError(("Creating another instance of GameData!"));
		
		instance = (T)this;
	}

	// abstract method
	protected abstract string OnEncodeToBase64();

	// abstract method
	protected abstract void OnDecodeFromBase64(string base64);

	public string EncodeToBase64() {
		return OnEncodeToBase64();
	}

	public void DecodeFromBase64(string base64) {
		OnDecodeFromBase64(base64);
	}

	protected virtual byte[] EncryptServer(byte[] data) {
		return data;
	}
	
	protected virtual byte[] DecryptServer(byte[] data) {
		return data;
	}
	
	protected virtual byte[] EncryptLocal(byte[] data) {
		return data;
	}
	
	protected virtual byte[] DecryptLocal(byte[] data) {
		return data;
	}
}
