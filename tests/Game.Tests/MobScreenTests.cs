using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The startup query at the start, and a mob played from the main menu's mob screen.</summary>
	public class MobScreenTests : MobServerTest
	{
		[Fact]
		public void TheStartAsksTheServerForTheCurrentMob()
		{
			Add(Mob(71, "Fresh"));
			// The program starts again, with nothing from the last start; the server keeps its mob.
			PlayerLoop.Reset();
			StartupInfoManager.StartupInfo = null;
			Load("Startup");
			RunUntil(() => StartupInfoManager.StartupInfo != null && StartupInfoManager.StartupInfo.mobCurrent != null);
			Assert.Equal(71, StartupInfoManager.StartupInfo.mobCurrent.ChallengeId);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
