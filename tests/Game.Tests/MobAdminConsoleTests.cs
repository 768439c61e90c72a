using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The mob challenge admin console (BeldeToMainForm, its list and its challenge form), as the host's BeldeToAdmin scene holds it.</summary>
	public class MobAdminConsoleTests : MobServerTest
	{
		private static readonly string file = Path.Combine(Application.persistentDataPath, "BeldeToChallenges.json");

		public override void Dispose()
		{
			File.Delete(file);
			base.Dispose();
		}

		private static bool Shows(string line)
		{
			return GUIRecorder.LastFrame.Contains(line);
		}

		/// <summary>Presses a button and runs the frame that takes the press and the one that draws the result.</summary>
		private static void Press(string caption)
		{
			GUIRecorder.QueuePress(caption);
			PlayerLoop.Frames(2);
		}

		/// <summary>Opens the console and waits for its first list.</summary>
		private static void OpenConsole(params string[] titles)
		{
			Load("BeldeToAdmin");
			RunUntil(() => !BeldeToManager.IsWaiting() && titles.All(t => GUIRecorder.LastFrame.Any(l => l.EndsWith("] " + t))));
		}

		/// <summary>Waits until the form's message (a modal while the server works) is gone.</summary>
		private static void WaitServer()
		{
			RunUntil(() => !BeldeToManager.IsWaiting() && !Shows("[window] Message"));
		}

		[Fact]
		public void AChallengeOpenedFromTheListIsReadEditedAndUpdatedOnTheServer()
		{
			Add(Mob(11, "Bird run"));
			OpenConsole("Bird run");

			Press("...");
			RunUntil(() => Shows("[field 5] Bird run"));
			Assert.True(Shows("[button] Update on Server"));
			Assert.True(Shows("[field 0] 11"));

			GUIRecorder.QueueText(5, "Scratch");
			Press("Read from Server");
			WaitServer();
			Assert.True(Shows("[field 5] Bird run"));

			GUIRecorder.QueueText(5, "Bird run 2");
			Press("Update on Server");
			WaitServer();
			Assert.Equal("Bird run 2", Get(11, true).DefTitle);

			Press("Close");
			RunUntil(() => Shows("[field 1] Bird run 2"));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ANewChallengeIsRefusedWithTheValidateMessageUntilItIsCompleteThenAdded()
		{
			Add(Mob(11, "First"));
			OpenConsole("First");
			Press("Add New");

			Press("Add to Server");
			Assert.True(Shows("[label] Error: Missing Reward Type"));
			Assert.False(BeldeToManager.IsWaiting());

			Press("NONE");       // the reward type's drop-down
			Press("BUCKS");
			GUIRecorder.QueueText(5, "Fresh");
			GUIRecorder.QueueText(6, "Fresh sub");
			GUIRecorder.QueueText(7, "Fresh desc");
			GUIRecorder.QueueText(16, "900");
			PlayerLoop.Frame();
			Press("/");          // the icon picker: a group, then one of its skins
			Press("Menu");
			Press("Button");
			Press("CLOSE");
			Press("Add to Server");
			Assert.True(Shows("[label] Error: Invalid Mission Type"));

			Press("None");       // the mission type's drop-down
			Press("ReachDistance");
			Press("None");       // then the mission icon's
			Press("Distance");
			GUIRecorder.QueueText(17, "1");
			PlayerLoop.Frame();
			Press("Add to Server");
			RunUntil(() => Shows("[button] Update on Server"));

			BeldeToData added = Get(12, true);
			Assert.Equal("Fresh", added.DefTitle);
			Assert.Equal(BeldeToRewardType.BUCKS, added.RewardType);
			Assert.Equal("Menu", added.IconGroup);
			Assert.Equal("Button", added.IconId);
			Assert.Equal(MissionType.ReachDistance, added.Mission.MissionType);
			Assert.Equal(MissionIconType.Distance, added.Mission.MissionIconType);
			Assert.Equal(900, added.Mission.MissionAmount);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheSelectedChallengeIsClonedToStartWhenTheLastOneEnds()
		{
			BeldeToData longer = Mob(12, "Longer");
			longer.ChallengeDurationInDays = 10;
			Add(Mob(11, "Cloned"));
			Add(longer);
			OpenConsole("Cloned", "Longer");

			Press("");           // the first row's check box
			Press("Add New After Last (Clone Selected)");
			Assert.True(Shows("[field 5] Cloned"));
			Press("Add to Server");
			RunUntil(() => Shows("[button] Update on Server"));

			BeldeToData clone = Get(13, true);
			Assert.Equal("Cloned", clone.DefTitle);
			Assert.Equal(BeldeToChallengeState.OPEN, clone.State);
			Assert.Equal(DateUtil.ConvertToString(longer.EndDate), DateUtil.ConvertToString(clone.StartDate));
			Assert.Equal(10, clone.ChallengeDurationInDays);
		}

		[Fact]
		public void TheSelectedChallengeIsRemovedSavedToAFileAndAddedBackFromIt()
		{
			File.Delete(file);
			Add(Mob(11, "Saved"));
			Add(Mob(12, "Other"));
			OpenConsole("Saved", "Other");

			Press("");
			Press("Save Selected To File");
			Assert.True(File.Exists(file));

			Press("Remove Selected");
			Press("Confirm Remove Selected");
			WaitServer();
			Assert.Equal(new[] { 12 }, List().Select(m => m.ChallengeId));

			Press("Add From File");
			RunUntil(() => Shows("[button] Refresh from Server") && !BeldeToManager.IsWaiting() && !GUIRecorder.LastFrame.Any(l => l.Contains("Adding to server")));
			BeldeToData back = Get(11, true);
			Assert.Equal("Saved", back.DefTitle);
			Assert.Equal(BeldeToVehicleType.BIRD, back.Requirements.Vehicle);
			Assert.Equal(800, back.Mission.MissionAmount);

			// The file's challenges are on the server again: adding them once more is refused as duplicates.
			RunUntil(() => Shows("[field 1] Saved"));
			Press("Add From File");
			Assert.True(Shows("[label] Duplicated Challenge Ids: 11, "));
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheTestButtonsAskTheStatusUpdateThePlayerAndClaimThePrizeOfChallengeOne()
		{
			Add(Mob(1, "One"));
			OpenConsole("One");

			Press("Get Challenge Status");
			WaitServer();
			Press("Player Update");
			WaitServer();
			Press("Claim Prize");
			WaitServer();

			Assert.Contains(Debug.Lines, l => l.StartsWith("onGetChallengeStatusRes. res: True"));
			Assert.Contains("onUpdateChallengeId. res: True deviceWonChallengeFirstTime: True", Debug.Lines);
			Assert.Contains("onClaimPrizeRes. res: True challengeIsValid: True challengeIsFinished: False canClaimPrize: False", Debug.Lines);

			// A claim that fails (the server is down) is logged as failed, not thrown.
			server.Stop();
			Press("Claim Prize");
			WaitServer();
			Assert.Contains("onClaimPrizeRes. res: False challengeIsValid: False challengeIsFinished: False canClaimPrize: False", Debug.Lines);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
