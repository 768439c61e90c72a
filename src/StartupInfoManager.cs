/// <summary>
/// Holds what the last startup query answered (StartupQuery fills it in).
/// </summary>
public class StartupInfoManager
{
	public static StartupInfo StartupInfo;

	public static bool IsStartupInfoAvailable()
	{
		return StartupInfo != null;
	}
}
