using UnityEngine;
using System.Collections;

public class iCloudManager : MonoBehaviour {

	// The static event to which clients can subscribe
	public static event System.Action<ArrayList> keyValueStoreDidChangeEvent;
	
	
	public iCloudManager () {}
	
	// Called from a Mono Behaviour Object in the scene.
	private void Awake()
	{
		// Renames the GameObject to the class name so messages addressed by that name reach it.
		// The object is kept across scene loads.
		gameObject.name = GetType().ToString();
		DontDestroyOnLoad(this);
	}	
	
	public void keyValueStoreDidChange( string param ) {
		if (keyValueStoreDidChangeEvent != null){
			// Convert the serialized data back into an ArrayList
			ArrayList param2 = MiniJsonExtensions.arrayListFromJson( param );
			keyValueStoreDidChangeEvent(param2);
		}
	}

}
