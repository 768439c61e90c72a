// Stand-in for what a device's cloud accounts keep between starts of the app, shared by the Google Play Games cloud
// save stand-in (its keys under "GPGS/") and the iCloud stand-in (under "iCloud/"): the JSON file that GAME_CLOUD names,
// read and written at each call; with GAME_CLOUD unset, this process's memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class CloudStore
{
	private static readonly Dictionary<string, string> memory = new Dictionary<string, string>();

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

	public static bool TryGet(string key, out string value)
	{
		return Load().TryGetValue(key, out value);
	}

	public static void Set(string key, string value)
	{
		Dictionary<string, string> store = Load();
		store[key] = value;
		Keep(store);
	}

	public static void Remove(string key)
	{
		Dictionary<string, string> store = Load();
		store.Remove(key);
		Keep(store);
	}
}
