// Stand-in for the Android account plug-in (AndroidMarketAccount): the name of the Google account on the device.
// This machine has none unless a test sets one, so the name is empty.
public static class AndroidMarketAccount
{
	/// <summary>Stand-in only: the device's Google account name.</summary>
	public static string accountName = string.Empty;

	public static string GetUserName()
	{
		return accountName;
	}
}
