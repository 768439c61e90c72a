using UnityEngine;

/// <summary>
/// Names of the levels and loading by name; remembers the level loaded before the current one.
/// </summary>
public static class Loader
{
	private const string MainMenuLevelName = "MainMenu";
	private static string lastLevel = string.Empty;

	public static string GetMainMenuLevelName()
	{
		return MainMenuLevelName;
	}

	public static string GetLevel()
	{
		return Application.loadedLevelName;
	}

	public static string GetLastLevel()
	{
		return lastLevel;
	}

	public static void LoadLevel(string levelName)
	{
		lastLevel = Application.loadedLevelName;
		Application.LoadLevel(levelName);
	}
}
