using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds each scene the game loads by name, in code: the objects the scripts find and the inspector fields they read.
	/// </summary>
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Application.RegisterScene("Startup", Startup);
			Application.RegisterScene("MainMenu", MenuScenes.MainMenu);
			Application.RegisterScene("MoreGames", MenuScenes.MoreGames);
		}

		private static void Startup()
		{
			GameObject startup = new GameObject("Startup");
			startup.AddComponent<global::Startup>();
			startup.AddComponent<Locale>();
			MenuScenes.Startup();
		}
	}
}
