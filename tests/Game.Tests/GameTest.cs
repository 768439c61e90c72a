using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from an empty scene, its own PlayerPrefs file and the host's scene builders.
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

		protected GameTest()
		{
			Debug.Echo = false;
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", prefsFile);
			PlayerPrefs.Reload();
			PlayerLoop.Reset();
			Host.Scenes.RegisterAll();
		}

		/// <summary>Loads a scene by name, as the game does, and runs its first frame.</summary>
		protected static void Load(string scene)
		{
			Application.LoadLevel(scene);
			PlayerLoop.Frame();
		}

		public virtual void Dispose()
		{
			PlayerLoop.Reset();
			File.Delete(prefsFile);
		}
	}
}
