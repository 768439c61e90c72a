// BlackLordInfo is the same backend settings object under the game's other name for its server.
global using BlackLordInfo = GarvaRoInfo;
using UnityEngine;

/// <summary>
/// Holds backend addresses and subsystem flags. Instance is the last Awake'd copy and persists
/// across scenes.
/// </summary>
public class GarvaRoInfo : MonoBehaviour {		
	
	public enum BackendSelector {
		UseiOS, UseAndroid, UseWindowsPhone, UseWindows8, Blackberry, UseOuya, UsePlatformSelect
	}
	
	public BackendSelector beSelector = BackendSelector.UsePlatformSelect;
	
	public const int VERSION = 1;
	
	public static GarvaRoInfo Instance;	
	
	/// <summary>
	/// Markers that delimit an error message inside a backend response.
	/// </summary>
	public const string RESERR_BEGIN = "[err]";
	public const string RESERR_END	 = "[/err]";

	public float timeout = 10f;
	public bool showDebugMessages;
	public bool useSandboxEnv;

	
	public string backendAddressiOS ="http://backend-service.example/api";
	public string backendAddressAndroid ="http://backend-service.example/api";
	public string backendAddressOuya ="http://backend-service.example/api";
	public string backendAddressWindowsPhone ="http://backend-service.example/api";
	public string backendAddressWindows8 ="http://backend-service.example/api";
	public string backendAddressBlackberry ="http://backend-service.example/api";
	public string backendAddressDefault ="http://backend-service.example/api";
	public string backendAddressSandbox = "http://127.0.0.1:8888/garvarosff";
	

	// flags - Aux Systems      
	[HideInInspector] public bool useServerDate = false;
	[HideInInspector] public bool useReceiptValidator = false;
	[HideInInspector] public bool useWebDataStore = false;
	[HideInInspector] public bool useCheatServer = false;
	[HideInInspector] public bool useDailyOffer = false;
	[HideInInspector] public bool useLeaderboards = false;
	[HideInInspector] public bool usePlayerInfo = false;
	[HideInInspector] public bool useBeldeTo = false;
	[HideInInspector] public bool useStartupQuery = false;
	[HideInInspector] public bool useVersusMatch = false;

		
	

	void Awake () {
		Instance = this;		
		DontDestroyOnLoad(this);		
	}
	
    public string GetURL()
    {
		Debug.Log("Dev___GetURL");
		
        // Sandbox takes precedence over every platform and selector setting.
        if (useSandboxEnv)
        {
            return backendAddressSandbox;
        }
		
		if(Application.isEditor) {
			// In the editor, UsePlatformSelect maps to the Android address rather than detecting a
			// platform.
			if(beSelector==BackendSelector.UsePlatformSelect) {
				return backendAddressAndroid;
			}
			else if(beSelector==BackendSelector.UseiOS) {
				return backendAddressiOS;
			}
			else if(beSelector==BackendSelector.UseOuya) {
				return backendAddressOuya;
			}
			else if(beSelector==BackendSelector.UseAndroid) {
				return backendAddressAndroid;
			}
			else if(beSelector==BackendSelector.UseWindowsPhone) {
				return backendAddressWindowsPhone;
			}
			else if(beSelector==BackendSelector.UseWindows8) {
				return backendAddressWindows8;
			}
			else if(beSelector==BackendSelector.Blackberry) {
				return backendAddressBlackberry;
			}
			else {
				return backendAddressDefault;
			}
			
		}
		else {
			// Outside the editor, every device build returns the Android address, whatever
			// beSelector is set to.
			return backendAddressAndroid;
		}
		
		
    }	
	
}
