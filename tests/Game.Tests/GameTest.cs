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
			StartOfProgram();
			// A payment a test set up and its purchase never used is not left for the next test.
			((System.Collections.Generic.HashSet<string>)typeof(LihuiInAppAndroid).GetField("paying", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
		}

		private static void StartOfProgram()
		{
			// The game's choice of the next run (mode, race, tutorial), the server's requests kept one at a time (the token; the
			// player's item buys, currency buys and variables, which refuse a new call while one waits), whether the shop's gift
			// button saw the starter pack bought and the player's ids are static: each test starts from the program's start.
			foreach (Type type in new[] { typeof(LevelStartPreferences), typeof(CmdGetToken), typeof(CmdPlayerItemBuy), typeof(CmdPlayerVirtualCurrencyBuy),
				typeof(CmdPlayerInsertVar), typeof(DisableConsoleButton), typeof(GamePlayer) })
			{
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
					if (!field.IsLiteral && !field.IsInitOnly)
						field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				type.TypeInitializer?.Invoke(null, null);
			}
			// The player's settings and progress are made and loaded when first asked for, as at a start of the program.
			typeof(ConfigParams).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			PlayerAccount.GameData = null;
			// The engine's random numbers run from the same seed at each start, so a test does not depend on the tests before it.
			UnityEngine.Random.seed = 0;
		}

		/// <summary>The program quits (the engine's quit, the PlayerPrefs written) and starts again with the same saved data.</summary>
		protected static void Restart()
		{
			PlayerLoop.Quit();
			PlayerPrefs.Save();
			PlayerLoop.Reset();
			PlayerPrefs.Reload();
			StartOfProgram();
		}

		/// <summary>A tap on a GUI object by name (or path): pressed on its place on the screen, released on the next frame.</summary>
		protected static void Tap(string name)
		{
			Vector3 place = GameObject.Find(name).GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frame();
		}

		/// <summary>Stage 1's rider (its recording, at the given pace) as a friend's match sent to the player, chosen as the next run.</summary>
		protected static VersusMatchData SelectReplyMatch(int retries, float pace = 1f)
		{
			GhostRecordedPosition[] path = GhostRecorderSerializer.Deserialize(Resources.Load<TextAsset>("GhostRecordings/versus1/Ghost1").bytes);
			for (int i = 0; i < path.Length; i++)
				path[i].time /= pace;
			VersusMatchData match = new VersusMatchData();
			match.MatchId = "1";
			match.VersusId = "versus31";
			match.SenderId = "alice";
			match.ReceiverId = GamePlayer.FacebookPlayerId;
			match.SenderEndTimeMs = (int)(path[path.Length - 1].time * 1000f);
			match.SenderRetries = retries;
			match.SetSenderDescription(new GhostAvatarDescription { characterId = 2, snowboard = 4000 });
			match.SetSenderPath(path);
			LevelStartPreferences.SelectVersusMultiplayerReplyMatch(match);
			return match;
		}

		/// <summary>The mob chosen as the next run, played in the InGame scene until it is finished (a minute at most).</summary>
		protected static void PlayMob(BeldeToData mob)
		{
			LevelStartPreferences.SelectMob(mob);
			Load("InGame");
			MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
			MobMissionManager mobs = MonoBehaviorSingleton<MobMissionManager>.Instance;
			for (int i = 0; i < 60 * 60 && !mobs.CurrentMobFinished; i++)
				PlayerLoop.Frame();
			Assert.True(mobs.CurrentMobFinished);
		}

		/// <summary>Loads a scene by name, as the game does, and runs its first frame.</summary>
		protected static void Load(string scene)
		{
			Application.LoadLevel(scene);
			PlayerLoop.Frame();
		}

		/// <summary>
		/// The main menu starts at its incentives step: a fresh player is offered the gift bag (a popup). Says no to each popup
		/// offered there (a tap on its No button), so the menu goes on to its first screen.
		/// </summary>
		protected static void DeclineIncentives()
		{
			for (int i = 0; i < 5; i++)
			{
				GUI3DPopupManager popups = GUI3DPopupManager.Instance;
				GUI3DPopup popup = popups != null ? popups.CurrentPopup : null;
				if (popup == null)
				{
					return;
				}
				GUI3DButton no = popup.CancelButton ?? popup.CloseButton ?? popup.OkButton;
				Vector3 place = no.RealPosition();
				Input.SetMouse(place, 0, true);
				PlayerLoop.Frame();
				Input.SetMouse(place, 0, false);
				PlayerLoop.Frames(30);
			}
		}

		public virtual void Dispose()
		{
			PlayerLoop.Reset();
			File.Delete(prefsFile);
		}
	}
}
