/*
 * Checks the player's GameData: its save in PlayerPrefs under "GameData_" plus the local user id,
 * its cloud sync and its wallet. The constructor signs in the local social user and loads Startup,
 * and Dispose undoes each global the tests change. Cloud tests pick a platform and set useCloud
 * before calling Sync. Sync merges the cloud copy with the unsynced cash and item actions the
 * local copy keeps, then writes the result back. Restart tests move the cloud into a temporary
 * file named by GAME_CLOUD so that it outlives a restart.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The player's progress: the local save, the cloud sync through the store SolnoLioConfig names, and the wallet.
	/// </summary>
	public class GameDataTests : GameTest
	{
		public GameDataTests()
		{
			// Cleared so that the first access after Startup builds and loads the player's data
			// afresh.
			PlayerAccount.GameData = null;
			Load("Startup");
			// The start-up makes the Google Play Games platform the social one; these tests sign in with the local user.
			Social.Active = new Local();
		}

		/// <summary>
		/// Unique per test instance; it is only read once StartAgainWithTheCloudFile points
		/// GAME_CLOUD at it, and Dispose deletes it.
		/// </summary>
		private readonly string cloudFile = Path.Combine(Path.GetTempPath(), "game-tests-cloud-" + Guid.NewGuid().ToString("N") + ".json");

		public override void Dispose()
		{
			// Each line restores a global that some test changes: the cloud file's variable, the
			// server address, the platform and the culture.
			Environment.SetEnvironmentVariable("GAME_CLOUD", null);
			File.Delete(cloudFile);
			Host.Scenes.ServerAddress = null;
			Application.platform = RuntimePlatform.LinuxPlayer;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			base.Dispose();
		}

		/// <summary>Signs in on an Android phone with the cloud on, whose cloud save starts empty.</summary>
		private static void SignInOnAndroidWithCloud()
		{
			// Both the Android platform and useCloud are needed for Sync to reach the cloud;
			// SyncAnswersFalseWithoutTheCloud gets false when either is missing.
			Application.platform = RuntimePlatform.Android;
			ConfigParams.Instance.useCloud = true;
			Social.localUser.Authenticate(null);
			// Empties this user's cloud copy through the Android store; the callback is ignored.
			new GPGSDataStore().RemoveData(Social.localUser.id, (res, data) => { });
		}

		/// <summary>
		/// The program quits and starts again at the Startup scene on the platform, with the cloud kept in the file GAME_CLOUD
		/// names: what was only in the quitting program's memory, the cloud stand-ins' too, is gone. A new player starts with
		/// no PlayerPrefs.
		/// </summary>
		private void StartAgainWithTheCloudFile(RuntimePlatform platform, bool newPlayer = false)
		{
			// Set before Restart so that the restarted program reads and writes its cloud state in
			// the file.
			Environment.SetEnvironmentVariable("GAME_CLOUD", cloudFile);
			Restart();
			// Clears every static non-public dictionary of CloudStore, so only what reached the
			// file survives.
			foreach (FieldInfo field in typeof(CloudStore).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (field.GetValue(null) is IDictionary memory) memory.Clear();
			// Run after Restart has reloaded PlayerPrefs, so the cloud file keeps the progress
			// while the new player has no local save.
			if (newPlayer) PlayerPrefs.DeleteAll();
			Application.platform = platform;
			Load("Startup");
			PlayerLoop.Frames(40);
			DeclineIncentives();
		}

		/// <summary>Settings, then a tap on the "Cloud" box (ICloudCheckbox).</summary>
		private static void TickCloud()
		{
			// Opens settings by the menu transition instead of a tap; the 40 frames let the screen
			// build before its box is tapped.
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoSettings", false);
			PlayerLoop.Frames(40);
			Tap("ICloudCheckbox");
		}

		/// <summary>
		/// Only gives an answer if gd.Sync calls back before it returns; otherwise it gives null,
		/// which Assert.True or Assert.False would reject.
		/// </summary>
		private static bool? Sync(GameData gd)
		{
			bool? result = null;
			gd.Sync(res => result = res);
			return result;
		}

		[Fact]
		public void SaveLoadedBackIsTheSameProgress()
		{
			// The save is written under en-US and read under de-DE, so 0.25f and the dates must
			// not depend on the culture's number or date format.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			GameData gd = PlayerAccount.GameData;
			gd.PlayerSoftCash = 1234;
			gd.PlayerHardCash = 56;
			// Buying 3 of item 200 at upgrade level 2 and consuming 1 leaves a count of 2 and 2
			// upgrades, and the unsynced list for 200 holds 2 actions.
			gd.PurchaseItem(200, 2, 3);
			gd.ConsumeItem(200);
			gd.Level = 7;
			gd.CurrentXP = 300;
			gd.SetHighscore(9999);
			gd.HighscoreSent = true;
			gd.Percent = 0.25f;
			DateTime now = DateTime.Now;
			gd.LastDailyReward = now;
			gd.ConsecutiveDays = 3;
			gd.SetBonusCap(4);
			gd.SetActiveMissionsCount(1);
			gd.SetActiveMissionProgress(0, 11, 1, 2, 5, 0.5f);
			gd.SetMissionComplete(3);
			gd.MissionsIteration = 2;
			gd.AddOrUpdateCompletedMob(77, 123456, true);
			gd.VersusSinglePlayerStage = 4;
			gd.IncrementPlayedMultiplayerMatchesCount();
			gd.PendingEarning = 50;
			gd.PendingEarningHardCash = true;
			gd.Save();
			PlayerPrefs.Save();

			Assert.True(PlayerPrefs.HasKey("GameData_" + Social.localUser.id));
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// Reloaded from the file and the cached data dropped, so the values below come from
			// the save and not from memory.
			PlayerPrefs.Reload();
			PlayerAccount.GameData = null;
			GameData loaded = PlayerAccount.GameData;

			Assert.NotSame(gd, loaded);
			Assert.Equal(1234, loaded.PlayerSoftCash);
			Assert.Equal(56, loaded.PlayerHardCash);
			// Unsynced actions are part of the save: the 1234 soft cash is still waiting for a
			// sync after loading.
			Assert.Equal(1234, loaded.SoftCashAction.Cash);
			Assert.Equal(2, loaded.GetItemCount(200));
			Assert.Equal(2, loaded.GetItemUpgrades(200));
			Assert.Equal(2, loaded.ConsumableActions[200].Count);
			Assert.Equal(7, loaded.Level);
			Assert.Equal(300, loaded.CurrentXP);
			Assert.Equal(9999, loaded.GetHighscore());
			Assert.True(loaded.HighscoreSent);
			Assert.Equal(0.25f, loaded.Percent);
			Assert.Equal(now, loaded.LastDailyReward);
			// A date that was never set loads as DateTime.MinValue.
			Assert.Equal(DateTime.MinValue, loaded.LastTwitterDate);
			Assert.Equal(3, loaded.ConsecutiveDays);
			Assert.Equal(4, loaded.BonusCap);
			GameData.MissionProgress mission = loaded.GetActiveMissionsProgress(0);
			Assert.Equal(new object[] { 11, 1, 2, 5, 0.5f }, new object[] { mission.id, mission.difficulty, mission.iteration, mission.progress, mission.percent });
			Assert.Equal(new[] { 3 }, loaded.GetCompletedMissions());
			Assert.Equal(2, loaded.MissionsIteration);
			GameData.CompletedMob mob = Assert.Single(loaded.CompletedMobs);
			Assert.Equal(new object[] { 77, 123456, true }, new object[] { mob.id, mob.end, mob.removed });
			Assert.Equal(4, loaded.VersusSinglePlayerStage);
			Assert.Equal(1, loaded.PlayedMultiplayerMatchesCount);
			Assert.Equal(gd.LastPlayedMultiplayerMatchesCountResetDate, loaded.LastPlayedMultiplayerMatchesCountResetDate);
			Assert.Equal(50, loaded.PendingEarning);
			Assert.True(loaded.PendingEarningHardCash);
		}

		[Fact]
		public void SaveFromAnotherDeviceIsNotLoaded()
		{
			// A save kept under another id is ignored; the local user gets fresh data with 0 cash,
			// and a save under its own key is written.
			GameData otherDevice = new GameData(GameData.EncryptionMagic, "another-device");
			otherDevice.PlayerSoftCash = 500;
			otherDevice.Save();

			PlayerAccount.GameData = null;

			Assert.Equal(0, PlayerAccount.GameData.PlayerSoftCash);
			Assert.True(PlayerPrefs.HasKey("GameData_" + Social.localUser.id));
		}

		[Fact]
		public void SyncMergesTheServerCopyWithLocalUnsyncedCashAndItems()
		{
			SignInOnAndroidWithCloud();
			// The first device fills the cloud: 1000 soft, 20 hard, 5 of item 200, item 4000 at
			// upgrade 1 and level 9.
			GameData otherDevice = new GameData(GameData.EncryptionMagic, "another-device");
			otherDevice.PlayerSoftCash = 1000;
			otherDevice.PlayerHardCash = 20;
			otherDevice.PurchaseItem(200, 0, 5);
			otherDevice.PurchaseItem(4000, 1, 1);
			otherDevice.Level = 9;
			Sync(otherDevice);

			PlayerAccount.GameData = null;
			GameData gd = PlayerAccount.GameData;
			// On top of that copy, these changes stay unsynced: +150 soft, +3 hard, 2 more of item
			// 200, 1 of item 201, and level 2.
			gd.PlayerSoftCash += 150;
			gd.PlayerHardCash += 3;
			gd.PurchaseItem(200, 0, 2);
			gd.PurchaseItem(201, 0, 1);
			gd.Level = 2;

			Assert.True(Sync(gd));

			// The merge adds the unsynced actions to the cloud copy: 1000+150=1150, 20+3=23 and
			// 5+2=7 of item 200. The level stays at the cloud's 9, not the local 2. Afterwards
			// both action lists are empty.
			Assert.Equal(1150, gd.PlayerSoftCash);
			Assert.Equal(23, gd.PlayerHardCash);
			Assert.Equal(7, gd.GetItemCount(200));
			Assert.Equal(1, gd.GetItemCount(201));
			Assert.Equal(1, gd.GetItemUpgrades(4000));
			Assert.Equal(9, gd.Level);
			Assert.Equal(0, gd.SoftCashAction.Cash);
			Assert.Empty(gd.ConsumableActions);

			// The merged copy is what the cloud now holds: a third device gets the same.
			GameData thirdDevice = new GameData(GameData.EncryptionMagic, "third-device");
			Sync(thirdDevice);
			Assert.Equal(1150, thirdDevice.PlayerSoftCash);
			Assert.Equal(7, thirdDevice.GetItemCount(200));
			Assert.Equal(1, thirdDevice.GetItemCount(201));
		}

		[Fact]
		public void FirstSyncWritesWhenTheCloudHasNoStateAndTheNextSyncAddsNothingTwice()
		{
			SignInOnAndroidWithCloud();
			GameData gd = PlayerAccount.GameData;
			gd.PlayerSoftCash = 300;
			gd.PurchaseItem(200, 0, 4);

			// An empty cloud makes Sync answer false, yet it logs the forced write and clears the
			// actions that were sent.
			Assert.False(Sync(gd));
			Assert.Contains("Key not found, forcing writing to cloud...", Debug.Lines);
			Assert.Empty(gd.ConsumableActions);
			Assert.Equal(0, gd.SoftCashAction.Cash);

			// A second sync gives 310 and still 4 of item 200, not 8, because actions already sent
			// are not added again.
			gd.PlayerSoftCash += 10;
			Sync(gd);
			Assert.Equal(310, gd.PlayerSoftCash);
			Assert.Equal(4, gd.GetItemCount(200));
		}

		[Fact]
		public void OnAnIPhoneTheFirstSyncUploadsToAnEmptyICloud()
		{
			Application.platform = RuntimePlatform.IPhonePlayer;
			ConfigParams.Instance.useCloud = true;
			// The iCloud store is emptied with no callback; on this platform the first Sync
			// answers true.
			new iCloudDataStore().RemoveData(Social.localUser.id, null);
			PlayerAccount.GameData.PlayerHardCash = 42;

			Assert.True(Sync(PlayerAccount.GameData));
			Assert.Equal(0, PlayerAccount.GameData.HardCashAction.Cash);

			GameData otherDevice = new GameData(GameData.EncryptionMagic, "another-device");
			Sync(otherDevice);
			// The 42 hard cash reached iCloud, because a new device picks it up on its first sync.
			Assert.Equal(42, otherDevice.PlayerHardCash);
		}

		[Fact]
		public void OnAndroidSigningInAgainAfterARestartBringsBackTheCloudSave()
		{
			StartAgainWithTheCloudFile(RuntimePlatform.Android);
			TickCloud();
			// The 162 soft cash gained while signed in reaches the cloud file before the restart,
			// as the 162 read back after the next sign-in shows.
			PlayerAccount.GameData.PlayerSoftCash += 162;
			Load("MainMenu");

			// Nobody is signed in at the next start: the save loaded is the one from before the sign-in.
			StartAgainWithTheCloudFile(RuntimePlatform.Android);
			Assert.Equal(0, PlayerAccount.GameData.PlayerSoftCash);
			TickCloud();
			Assert.Equal(162, PlayerAccount.GameData.PlayerSoftCash);
		}

		[Fact]
		public void OnAnIPhoneANewPlayerFindsTheICloudProgressAtTheMainMenuThroughTheStartupQuery()
		{
			// Port 0 lets the server take a free port; the startup query goes to its Url, and
			// finally stops the server even when an assert fails.
			Server.GameServer server = new Server.GameServer();
			server.Start(0);
			Host.Scenes.ServerAddress = server.Url;
			try
			{
				StartAgainWithTheCloudFile(RuntimePlatform.IPhonePlayer);
				TickCloud();
				PlayerAccount.GameData.PlayerSoftCash += 162;
				Load("MainMenu");

				// A new player's first start with the same iCloud account: the startup query's answer brings iCloud's copy.
				StartAgainWithTheCloudFile(RuntimePlatform.IPhonePlayer, true);
				// Waits at most 600 frames for the startup query to bring iCloud's copy, stopping
				// as soon as the soft cash is no longer 0.
				for (int i = 0; i < 600 && PlayerAccount.GameData.PlayerSoftCash == 0; i++)
					PlayerLoop.Frame();
				Assert.Equal(Loader.GetMainMenuLevelName(), Application.loadedLevelName);
				Assert.Equal(162, PlayerAccount.GameData.PlayerSoftCash);
			}
			finally
			{
				server.Stop();
			}
		}

		[Fact]
		public void SyncAnswersFalseWithoutTheCloud()
		{
			SignInOnAndroidWithCloud();
			ConfigParams.Instance.useCloud = false;
			Assert.False(Sync(PlayerAccount.GameData));

			ConfigParams.Instance.useCloud = true;
			// With the cloud on but the platform Linux, Sync still answers false and keeps the 5
			// soft cash as an unsynced action.
			Application.platform = RuntimePlatform.LinuxPlayer;
			PlayerAccount.GameData.PlayerSoftCash = 5;
			Assert.False(Sync(PlayerAccount.GameData));
			Assert.Equal(5, PlayerAccount.GameData.SoftCashAction.Cash);
		}

		[Fact]
		public void TheMenuSyncsEveryIntervalAndARunTurnsSyncingOff()
		{
			SignInOnAndroidWithCloud();
			Load("MainMenu");
			GD_SyncManager manager = MonoBehaviorSingleton<GD_SyncManager>.Instance;
			int syncs = 0;
			// Counts each finished sync raised by the manager.
			manager.SyncEvent += res => syncs++;
			// At 60 frames a second, one frame more than SyncInterval seconds, so exactly one sync
			// falls in the menu.
			PlayerLoop.Frames((int)(manager.SyncInterval * 60) + 1);
			Assert.Equal(1, syncs);

			// With a run counted and InGame loaded, the same span of frames brings no sync at all.
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			// Fetched again because the InGame scene's manager is the one that must stay quiet.
			manager = MonoBehaviorSingleton<GD_SyncManager>.Instance;
			syncs = 0;
			manager.SyncEvent += res => syncs++;
			PlayerLoop.Frames((int)(manager.SyncInterval * 60) + 1);
			Assert.Equal(0, syncs);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void CashAndItemChangesAreKeptAsUnsyncedActions()
		{
			GameData gd = PlayerAccount.GameData;
			int shownCash = -1;
			gd.PlayerSoftCashChangeEvent += money => shownCash = money;

			// Soft cash is clamped at 0: 100 then -250 gives 0, the change event shows 0, and the
			// net unsynced change from the starting 0 is 0.
			gd.PlayerSoftCash = 100;
			gd.PlayerSoftCash -= 250;
			Assert.Equal(0, gd.PlayerSoftCash);
			Assert.Equal(0, shownCash);
			Assert.Equal(0, gd.SoftCashAction.Cash);

			// Buying 2 and consuming 1 returns the remaining 1; the item still counts as bought
			// and keeps 1 unsynced action.
			gd.PurchaseItem(203, 0, 2);
			Assert.Equal(1, gd.ConsumeItem(203));
			Assert.Equal(1, gd.GetItemCount(203));
			Assert.Equal(1, gd.ConsumableActions[203].Count);
			Assert.True(gd.IsItemPurchased(203));
		}
	}
}
