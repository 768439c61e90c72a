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
		public void ACompletedMobWhoseEndHasPassedIsClaimedOnceAndItsRewardToldInTheMainMenu()
		{
			Social.Active = new Local();
			Social.localUser.Authenticate(null);
			// The player beats the mob while it runs; it has ended since.
			BeldeToData mob = Mob(61, "Won");
			Add(mob);
			bool? won = null;
			BeldeToManager.PlayerUpdate(61, (res, first) => won = first);
			RunUntil(() => won != null);
			Assert.True(won);
			mob.StartDate = DateUtil.ConvertToInt32(DateTime.UtcNow.AddDays(-5));
			mob.State = BeldeToChallengeState.COMPLETED;
			Add(mob);
			BeldeToCompletedMobs.AddCompletedMob(mob);

			Load("MainMenu");
			// The gift bag offered first is declined (its No tapped); then, on the menu's first screen, the prize is told.
			PlayerLoop.Frames(30);
			Vector3 no = GUI3DPopupManager.Instance.CurrentPopup.CancelButton.RealPosition();
			Input.SetMouse(no, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(no, 0, false);
			RunUntil(() => GUI3DPopupManager.Instance.CurrentPopup != null && GUI3DPopupManager.Instance.CurrentPopup.name == "MobFinished");
			PlayerLoop.Frames(60);

			BeldeToRewardData reward;
			Assert.Equal(61, BeldeToCompletedMobs.GetNextFinishedAndCompletedAndValidatedMob(out reward));
			Assert.Equal(BeldeToRewardType.BUCKS, reward.RewardType);
			Assert.Equal(5, reward.RewardItemCount);
			// The server handed the prize out once: it is not there to claim again.
			BeldeToClaimPrize again = null;
			BeldeToManager.ClaimPrize(61, (res, p) => again = p);
			RunUntil(() => again != null);
			Assert.True(again.ChallengeIsFinished);
			Assert.False(again.CanClaimPrize);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
