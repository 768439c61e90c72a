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
			Application.RegisterScene("ServerTesters", ServerTesters);
		}

		/// <summary>The port of GarvaRoInfo's sandbox address (http://127.0.0.1:8888/garvarosff), where the host starts the server stand-in.</summary>
		public const int ServerPort = 8888;

		private static void Startup()
		{
			GameObject startup = new GameObject("Startup");
			startup.AddComponent<global::Startup>();
			startup.AddComponent<Locale>();

			// The game server's settings (sandbox: the server stand-in) and the managers that talk to it.
			GameObject garvaRo = new GameObject("GarvaRo");
			garvaRo.AddComponent<GarvaRoInfo>().useSandboxEnv = true;
			garvaRo.AddComponent<LeaderboardManager>();
			garvaRo.AddComponent<LeaderboardTypeManager>();
			garvaRo.AddComponent<PlayerInfoManager>();
			garvaRo.AddComponent<ServerDate>();
			garvaRo.AddComponent<ReceiptValidator>();
		}

		// Debug screens over the game server (after Startup, which holds the managers).
		private static void ServerTesters()
		{
			GameObject testers = new GameObject("ServerTesters");
			testers.AddComponent<ServerDateTester>();
			testers.AddComponent<ReceiptValidatorTester>();
			testers.AddComponent<LeaderboardTypeTester>();
		}
	}
}
