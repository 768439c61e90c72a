// Stand-in for Google Play Games' cloud save (the AppState service behind the Android plug-in), as an iDataStore:
// one saved value per signed-in player. The service keeps it between starts of the app: here in CloudStore, under
// "GPGS/" and the player's id. Reading a player who has none fails with the service's "State key not found".
using UnityEngine;

public class GPGSDataStore : iDataStore
{
	public void OnEnable() { }

	public void OnDisable() { }

	public void Update() { }

	public void ReadData(string username, BackendRes ber)
	{
		string data;
		if (!IsUserAuthenticated()) ber(false, "Not signed in");
		else if (CloudStore.TryGet("GPGS/" + Social.localUser.id, out data)) ber(true, data);
		else ber(false, "State key not found");
	}

	public void WriteData(string username, string data, BackendRes ber)
	{
		if (!IsUserAuthenticated()) { ber(false, "Not signed in"); return; }
		CloudStore.Set("GPGS/" + Social.localUser.id, data);
		ber(true, string.Empty);
	}

	public void RemoveData(string username, BackendRes ber)
	{
		if (!IsUserAuthenticated()) { ber(false, "Not signed in"); return; }
		CloudStore.Remove("GPGS/" + Social.localUser.id);
		ber(true, string.Empty);
	}

	public bool IsAvailable() { return true; }

	public bool IsUserAuthenticated() { return Social.localUser.authenticated; }

	public void SetTestUserName(string un) { }
}
