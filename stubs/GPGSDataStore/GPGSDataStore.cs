// Stand-in for Google Play Games' cloud save (the AppState service behind the Android plug-in), as an iDataStore:
// one saved value per signed-in player. The service keeps it between starts of the app: here in the JSON file that
// GAME_CLOUD names, under "GPGS/" and the player's id (the iCloud stand-in keeps its keys there under "iCloud/"), read
// and written at each call; with GAME_CLOUD unset, in memory for the life of the process. Reading a player who has
// none fails with the service's "State key not found".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class GPGSDataStore : iDataStore
{
	private static readonly Dictionary<string, string> memory = new Dictionary<string, string>();

	private static string CloudFile { get { return Environment.GetEnvironmentVariable("GAME_CLOUD"); } }

	private static Dictionary<string, string> Load()
	{
		if (string.IsNullOrEmpty(CloudFile)) return memory;
		return File.Exists(CloudFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(CloudFile)) : new Dictionary<string, string>();
	}

	private static void Keep(Dictionary<string, string> states)
	{
		if (!string.IsNullOrEmpty(CloudFile)) File.WriteAllText(CloudFile, JsonSerializer.Serialize(states));
	}

	public void OnEnable() { }

	public void OnDisable() { }

	public void Update() { }

	public void ReadData(string username, BackendRes ber)
	{
		string data;
		if (!IsUserAuthenticated()) ber(false, "Not signed in");
		else if (Load().TryGetValue("GPGS/" + Social.localUser.id, out data)) ber(true, data);
		else ber(false, "State key not found");
	}

	public void WriteData(string username, string data, BackendRes ber)
	{
		if (!IsUserAuthenticated()) { ber(false, "Not signed in"); return; }
		Dictionary<string, string> states = Load();
		states["GPGS/" + Social.localUser.id] = data;
		Keep(states);
		ber(true, string.Empty);
	}

	public void RemoveData(string username, BackendRes ber)
	{
		if (!IsUserAuthenticated()) { ber(false, "Not signed in"); return; }
		Dictionary<string, string> states = Load();
		states.Remove("GPGS/" + Social.localUser.id);
		Keep(states);
		ber(true, string.Empty);
	}

	public bool IsAvailable() { return true; }

	public bool IsUserAuthenticated() { return Social.localUser.authenticated; }

	public void SetTestUserName(string un) { }
}
