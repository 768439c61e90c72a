using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

namespace Game.Tests
{
	/// <summary>The finished-mob prize check of the main menu (FinishedMobsManager, BeldeToCompletedMobs).</summary>
	public class FinishedMobsTests : MobServerTest
	{
		[Fact]
		public void AWonMobWhoseEndWasMovedToThePastIsClaimedOnceAndItsPrizeToldAndCreditedOnceInTheMainMenu()
		{
			// The player beats the mob while it runs.
			BeldeToData mob = Mob(61, "Won");
			Add(mob);
			bool? won = null;
			BeldeToManager.PlayerUpdate(61, (res, first) => won = first);
			RunUntil(() => won != null);
			Assert.True(won);
			BeldeToCompletedMobs.AddCompletedMob(mob);
			int bucks = PlayerAccount.GameData.PlayerHardCash;
			// The admin console moves its start back, so it has ended (completed, as the win made it); the next start's query
			// brings its new end.
			mob.StartDate = DateUtil.ConvertToInt32(DateTime.UtcNow.AddDays(-5));
			mob.State = BeldeToChallengeState.COMPLETED;
			Add(mob);
			PlayerLoop.Reset();
			StartupInfoManager.StartupInfo = null;
			Load("Startup");
			RunUntil(() => StartupInfoManager.StartupInfo != null);
			Social.Active = new Local();
			Social.localUser.Authenticate(null);

			// The gift bag offered first is declined; then, on the menu's first screen, the prize is told and credited.
			Load("MainMenu");
			PlayerLoop.Frames(30);
			Tap("NoButton");
			RunUntil(() => GUI3DPopupManager.Instance.CurrentPopup != null && GUI3DPopupManager.Instance.CurrentPopup.name == "MobFinished");
			Assert.Equal("5 宝石!", GameObject.Find("RewardDescription").GetComponent<GUI3DText>().Text);
			Assert.Equal(bucks + 5, PlayerAccount.GameData.PlayerHardCash);
			Tap("OkButton");
			PlayerLoop.Frames(30);

			// The server handed the prize out once: it is not there to claim again, and the menu does not tell it again.
			BeldeToClaimPrize again = null;
			BeldeToManager.ClaimPrize(61, (res, p) => again = p);
			RunUntil(() => again != null);
			Assert.True(again.ChallengeIsFinished);
			Assert.False(again.CanClaimPrize);
			Load("MainMenu");
			PlayerLoop.Frames(30);
			DeclineIncentives();
			PlayerLoop.Frames(120);
			Assert.Null(GUI3DPopupManager.Instance.CurrentPopup);
			Assert.Equal(bucks + 5, PlayerAccount.GameData.PlayerHardCash);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
