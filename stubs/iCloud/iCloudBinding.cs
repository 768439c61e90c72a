// Stand-in for the iCloud key-value store plug-in (iCloudBinding, prime31 style). There is no iCloud here: the store
// is this process's memory; synchronize has nothing to exchange.
using System.Collections.Generic;

public static class iCloudBinding
{
	private static Dictionary<string, string> store = new Dictionary<string, string>();

	/// <summary>Stand-in only: whether an iCloud account is signed in on this device.</summary>
	public static bool available = true;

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
		return store.TryGetValue(key, out value) ? value : null;
	}

	public static void setString(string value, string key)
	{
		store[key] = value;
	}

	public static void removeObjectForKey(string key)
	{
		store.Remove(key);
	}
}
