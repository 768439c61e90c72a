// Stand-in for the iCloud key-value store plug-in (iCloudBinding, prime31 style). There is no iCloud here: the store
// that the device's account keeps between starts of the app is the JSON file that GAME_CLOUD names, read and written
// at each call, its keys under "iCloud/" (the Google Play Games stand-in keeps its own there under "GPGS/"); with
// GAME_CLOUD unset, this process's memory. synchronize has nothing to exchange.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class iCloudBinding
{
	private static Dictionary<string, string> memory = new Dictionary<string, string>();

	/// <summary>Stand-in only: whether an iCloud account is signed in on this device.</summary>
	public static bool available = true;

	private static string CloudFile { get { return Environment.GetEnvironmentVariable("GAME_CLOUD"); } }

	private static Dictionary<string, string> Load()
	{
		if (string.IsNullOrEmpty(CloudFile)) return memory;
		return File.Exists(CloudFile) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(CloudFile)) : new Dictionary<string, string>();
	}

	private static void Keep(Dictionary<string, string> store)
	{
		if (!string.IsNullOrEmpty(CloudFile)) File.WriteAllText(CloudFile, JsonSerializer.Serialize(store));
	}

	public static bool isiCloudAvailable()
	{
		return available;
	}

	public static bool synchronize()
	{
		return available;
	}

	public static string stringForKey(string key)
	{
		string value;
		return Load().TryGetValue("iCloud/" + key, out value) ? value : null;
	}

	public static void setString(string value, string key)
	{
		Dictionary<string, string> store = Load();
		store["iCloud/" + key] = value;
		Keep(store);
	}

	public static void removeObjectForKey(string key)
	{
		Dictionary<string, string> store = Load();
		store.Remove("iCloud/" + key);
		Keep(store);
	}
}
