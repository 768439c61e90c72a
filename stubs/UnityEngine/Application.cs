// Stand-in for Unity's Application: platform facts, and LoadLevel, which clears the scene and calls the scene builder the host registered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		private static readonly List<string> levelNames = new List<string>();
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		private static string pendingLevel;
		internal static bool buildingScene;

		public static int targetFrameRate = -1;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isLoadingLevel { get { return pendingLevel != null; } }
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get { return levelNames.IndexOf(loadedLevelName); } }
		public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }

		/// <summary>Stand-in only: the host registers how each scene is built, by name (the order gives the level index).</summary>
		public static void RegisterScene(string name, Action build)
		{
			if (!levelNames.Contains(name)) levelNames.Add(name);
			builders[name] = build;
		}

		public static void LoadLevel(string name) { pendingLevel = name; }
		public static void LoadLevel(int index) { pendingLevel = levelNames[index]; }

		internal static void ApplyPendingLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in GameObject.SceneObjects())
				if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) PlayerLoop.DestroyNow(go);
			loadedLevelName = name;
			Time.LevelLoaded();
			if (builders.TryGetValue(name, out Action build))
			{
				// As when the engine loads a scene: every object and its inspector fields exist before the first Awake runs.
				buildingScene = true;
				try { build(); }
				finally { buildingScene = false; }
				foreach (GameObject go in GameObject.SceneObjects())
					if (go.transform.parent == null && !go.destroyed) GameObject.Activate(go);
			}
			else Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			PlayerLoop.Broadcast("OnLevelWasLoaded", loadedLevel);
		}

		internal static void ResetLevel() { pendingLevel = null; loadedLevelName = ""; }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("ExternalCall " + functionName); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
