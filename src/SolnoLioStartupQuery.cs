/*
 * Sends the startup query to the backend and passes its answer to a caller-supplied callback kept
 * in the static cb. Both entry points first refresh the username and need the Instance set in
 * Awake. SendStartupInfo also reads a SolnoLioConfig from that GameObject and, by platform and web
 * data store setting, asks either for everything or for everything but game data. On iOS with
 * iCloud, onStartUpQueryRes fills in the game data from iCloud before calling cb. Only one
 * callback is kept, so a second call before the first answer replaces it.
 */
using System;
using BeldeToWrapper;
using UnityEngine;

public class SolnoLioStartupQuery : MonoBehaviour {

	public static SolnoLioStartupQuery Instance;
	private static GarvaRoStartupQueryRes cb;
	private static string username;
	// Use this for initialization
	void Awake () {
		Instance = this;			
	}
	
	public static void SendStartupInfo(BeldeToLanguage language, GarvaRoStartupQueryRes startupQueryRes) {
		// RefreshUsername runs before the Instance check, so username is updated even when the
		// call gives up.
		RefreshUsername();
			
		if(Instance==null) {
			Debug.LogError("Instance of SolnoLioStartupQuery is null");
			return;
		}
		
		cb = startupQueryRes;
		
		SolnoLioConfig solnoLioConfig = Instance.GetComponent<SolnoLioConfig>();
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			if(solnoLioConfig.webDSIOS==SolnoLioWebDataStoreType.ICLOUD) {
				// With the iCloud store, game data is left out of the server query because
				// onStartUpQueryRes reads it from iCloud instead.
				StartupQuery.SendStartupInfoAllButGameData(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));
			}
			else {
				StartupQuery.SendStartupInfoAll(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));
			}
					
		}
		else if(Application.platform == RuntimePlatform.BB10Player) {
			// On BlackBerry the Social user id stands in for the device id; if the user is not
			// signed in, the callback runs at once with false and null info and no request is
			// made.
			if(Social.Active.localUser.authenticated) {
				StartupQuery.SendStartupInfoAllButGameData(Social.localUser.id, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));
			}
			else {
				onStartUpQueryRes(false, null);
			}
			
		}
		else if(Application.platform == RuntimePlatform.Android) {
			// GPGS and DISABLED both skip game data; only other Android store types ask the server
			// for it.
			if(solnoLioConfig.webDSAndroid==SolnoLioWebDataStoreType.GPGS) {
				StartupQuery.SendStartupInfoAllButGameData(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));
			}
			else if(solnoLioConfig.webDSAndroid==SolnoLioWebDataStoreType.DISABLED) {
				StartupQuery.SendStartupInfoAllButGameData(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));
			}
			else {
				StartupQuery.SendStartupInfoAll(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));
			}				
		}
		else {
			// Every other platform, including the editor, leaves out game data.
			StartupQuery.SendStartupInfoAllButGameData(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryRes));		
		}		
	}
	
	
	
	public static void SendStartupInfoBeldeTosOnly(BeldeToLanguage language, GarvaRoStartupQueryRes startupQueryRes) {
		RefreshUsername();
				
		if(Instance==null) {
			Debug.LogError("Instance of SolnoLioStartupQuery is null");
			return;
		}

		cb = startupQueryRes;
		 
		StartupQuery.SendStartupInfoBeldeTosOnly(SystemInfo.deviceUniqueIdentifier, username, language, new GarvaRoStartupQueryRes(onStartUpQueryResBeldeTosOnly));		
	}
	
	
	
	private static void RefreshUsername() {
		username = AndroidMarketAccount.GetUserName();
		// Both null and empty account names fall back to SystemInfo.deviceUniqueIdentifier.
		if(username==null || username==String.Empty) {
			username = SystemInfo.deviceUniqueIdentifier;
		}
		
		
	}
	
	static void onStartUpQueryRes(bool res, StartupInfo info) {
		// Instance must still exist when the answer arrives, since the config is read from its
		// GameObject.
		SolnoLioConfig solnoLioConfig = Instance.GetComponent<SolnoLioConfig>();		
		// The info null check skips the iCloud read for answers without info, such as the
		// unauthenticated BlackBerry case. synchronize is called before the "data" key is read.
		if(Application.platform == RuntimePlatform.IPhonePlayer && solnoLioConfig.webDSIOS==SolnoLioWebDataStoreType.ICLOUD && info!=null) {
			iCloudBinding.synchronize();
			info.playerGameData = iCloudBinding.stringForKey("data");
		}
		
		// With no callback stored, the result is dropped without any log.
		if(cb!=null) {
			cb(res, info);
		}
	}	
	
	static void onStartUpQueryResBeldeTosOnly(bool res, StartupInfo info) {
		if(cb!=null) {
			cb(res, info);
		}
	}	
		
}
