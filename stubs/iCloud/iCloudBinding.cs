// Stand-in for the iCloud key-value store plug-in (iCloudBinding, prime31 style). There is no iCloud here: the store
// that the device's account keeps between starts of the app is CloudStore, its keys under "iCloud/". synchronize has
// nothing to exchange.
public static class iCloudBinding
{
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
		return CloudStore.TryGet("iCloud/" + key, out value) ? value : null;
	}

	public static void setString(string value, string key)
	{
		CloudStore.Set("iCloud/" + key, value);
	}

	public static void removeObjectForKey(string key)
	{
		CloudStore.Remove("iCloud/" + key);
	}
}
