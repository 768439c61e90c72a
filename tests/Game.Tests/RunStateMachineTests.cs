using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The run, from the InGame scene: GameLogic.Start resets every system and places the player on the track, and the
	/// player's state machine (PlayerStateMachine) moves it by its event matrix.
	/// </summary>
	public class RunStateMachineTests : GameTest
	{
		private PlayerAvatar player;

		private ActionCode State
		{
			get { return player.avatarStateMachine.GetCurrentState(); }
		}

		private void StartRun()
		{
			// A player who has played before: the run starts on the main track (no introduction).
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			// It keeps well to the left (6 m) of the track's middle, where the birds, power-ups and items come.
			Input.SetKey(KeyCode.LeftArrow, true);
			PlayerLoop.Frames(40);
			Input.SetKey(KeyCode.LeftArrow, false);
			PlayerLoop.Frames(15);
			player = CharHelper.GetAvatar();
		}

		/// <summary>A rock (solid) put in the rider's path; rides until the engine reports the hit (a death or a spent shield).</summary>
		private void HitObstacle()
		{
			GameObject rock = new GameObject("Rock");
			rock.AddComponent<BoxCollider>().center = Vector3.up;
			rock.transform.position = player.trans.position + player.physics.Forward * 3f;
			int shields = player.flags.usedShieldsSinceLastDead;
			for (int i = 0; i < 60 && player.Alive && player.flags.usedShieldsSinceLastDead == shields; i++)
				PlayerLoop.Frame();
		}

		[Fact]
		public void ARunPlacesThePlayerOnTheTrackAndItSlidesOn()
		{
			StartRun();
			Vector3 start = player.trans.position;

			PlayerLoop.Frames(120);

			Assert.Equal(ActionCode.SLIDING, State);
			Assert.True(player.physics.IsOnFloor());
			Assert.NotNull(player.physics.lastChunkBelowHitInfo.chunk);
			Assert.True(player.physics.GetSpeed() > player.attributes.MinSpeed);
			Assert.True(Vector3.Dot(player.trans.position - start, player.physics.Forward) > 10f);
			Assert.True(player.score.Score > 0);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TapJumpsTapAgainInTheAirDoubleJumpsAndTheAvatarLands()
		{
			StartRun();

			Input.PressKey(KeyCode.Space);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.JUMPING, State);
			PlayerLoop.Frames(10);
			Assert.False(player.physics.IsOnFloor());

			Input.PressKey(KeyCode.Space);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.DOUBLE_JUMPING, State);

			PlayerLoop.Frames(120);
			Assert.Equal(ActionCode.SLIDING, State);
			Assert.True(player.physics.IsOnFloor());
		}

		[Fact]
		public void HoldingTheJumpSprintsOnLandingAndReleasingEndsTheSprint()
		{
			StartRun();

			Input.SetKey(KeyCode.Space, true);
			PlayerLoop.Frames(90);
			Assert.Equal(ActionCode.SPRINTING, State);

			Input.SetKey(KeyCode.Space, false);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.SLIDING, State);
		}

		[Fact]
		public void BrakeSlowsToTheMinimumAndBrakeWhileSteeringSlaloms()
		{
			StartRun();
			PlayerLoop.Frames(120);

			Input.SetKey(KeyCode.DownArrow, true);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.BRAKING, State);
			PlayerLoop.Frames(120);
			Assert.True(player.physics.GetSpeed() <= player.attributes.MinSpeed + 0.5f);

			// Steering long after the brake began stays a brake; a new brake while steering is a slalom.
			Input.SetKey(KeyCode.RightArrow, true);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.BRAKING, State);
			Input.SetKey(KeyCode.DownArrow, false);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.SLIDING, State);
			Input.SetKey(KeyCode.DownArrow, true);
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.SLALOMING, State);
			Assert.Equal(1f, player.flags.brakingDirection);
		}

		[Fact]
		public void AnObstacleKillsAndTheRunEndsWithTheResurrectOffer()
		{
			StartRun();

			HitObstacle();
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.DEAD, State);
			Assert.False(CharHelper.GetAvatarAlive());

			PlayerLoop.Frames(120);
			Assert.Equal("Resurrect", MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState);
			Assert.Single(MonoBehaviorSingleton<GameLogic>.Instance.GetDeathScores());
			Assert.Equal(ActionCode.DEAD, State);
		}

		[Fact]
		public void AReadyShieldTakesTheHitInstead()
		{
			StartRun();
			// A shield bought, raised with the HUD's shield button.
			PlayerAccount.GameData.PurchaseItem(200, 0, 1);
			Vector3 place = GameObject.Find("ShieldButton").GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			// (A touch on the right of the screen is also a jump: the rider lands first.)
			PlayerLoop.Frames(60);
			Assert.Equal(0, player.flags.usedShieldsSinceLastDead);

			HitObstacle();
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.HIT_WALL, State);
			// Bounced back, it steers past the rock and rides on.
			Input.SetKey(KeyCode.LeftArrow, true);
			PlayerLoop.Frames(60);

			Assert.Equal(ActionCode.SLIDING, State);
			Assert.True(player.Alive);
			Assert.Equal(1, player.flags.usedShieldsSinceLastDead);
		}

		[Fact]
		public void ResurrectContinuesTheRunWithTheLivesRefilled()
		{
			StartRun();
			HitObstacle();
			PlayerLoop.Frames(120);

			MonoBehaviorSingleton<GameLogic>.Instance.Resurrect();
			PlayerLoop.Frame();
			Assert.Equal(ActionCode.RESPAWNING, State);
			for (int i = 0; i < 120 && State != ActionCode.SLIDING; i++)
				PlayerLoop.Frame();

			Assert.Equal(ActionCode.SLIDING, State);
			Assert.True(player.Alive);
			Assert.Equal(player.inventory.GetMaxLives(), player.inventory.GetLives());
			Assert.Equal(1, player.flags.numberOfUsedResurrects);
			Assert.Equal(4, player.inventory.GetResurrectCost());
			Assert.False(PauseManager.Pause);
		}

		[Fact]
		public void WithALifeLeftADeathRespawnsWithoutEndingTheRun()
		{
			StartRun();
			player.inventory.AddLife();

			player.Kill((int)AvatarDeathType.Obstacle);
			PlayerLoop.Frame();
			for (int i = 0; i < 300 && State != ActionCode.SLIDING; i++)
				PlayerLoop.Frame();

			Assert.Equal(ActionCode.SLIDING, State);
			Assert.True(player.Alive);
			Assert.Empty(MonoBehaviorSingleton<GameLogic>.Instance.GetDeathScores());
		}

		[Fact]
		public void FallingBelowTheTrackIsAFallDeathUnlessASafetySpringIsInStock()
		{
			StartRun();
			player.trans.position -= player.physics.Up * 20f;
			PlayerLoop.Frames(2);
			Assert.Equal(ActionCode.DEAD_BY_FALL, State);
			Assert.Equal(AvatarDeathType.FallIntoAbyss, player.flags.deathType);

			MonoBehaviorSingleton<GameLogic>.Instance.Reset();
			PlayerLoop.Frames(30);
			PlayerAccount.GameData.PurchaseItem(203, 0, 1);
			player.trans.position -= player.physics.Up * 20f;
			PlayerLoop.Frames(60);
			Assert.Equal(ActionCode.SAFETY_SPRING, State);
			// It lands back on the track (a bird on the way may take it up again after).
			for (int i = 0; i < 120 && !player.physics.IsOnFloor(); i++)
				PlayerLoop.Frame();
			Assert.True(player.Alive);
			Assert.True(player.physics.IsOnFloor());
			Assert.Equal(0, player.inventory.GetSafetySprings());
		}

		/// <summary>Rides on until the next chunk is water (which has no floor), and rides through the power-up put in its path there.</summary>
		private void RideToWaterWith(string powerUp)
		{
			TrackPath path = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath;
			for (int i = 0; i < 60 * 300; i++)
			{
				TrackChunkBehavior next = path.GetNextChunkBehavior(player.physics.lastChunkBelowHitInfo.chunk);
				if (State == ActionCode.SLIDING && next != null && !next.chunk.trackMeshGenerator.hasFloor)
					break;
				PlayerLoop.Frame();
			}
			MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem(powerUp, player.trans.position + player.physics.Forward * 3f, Quaternion.identity, Vector3.one, false);
			for (int i = 0; i < 600 && player.Alive && State != ActionCode.SAFETY_SPRING; i++)
				PlayerLoop.Frame();
		}

		[Fact]
		public void ASnowballRolledIntoWaterIsThrownUpAgainEachTimeItSinksUntilItLandsPastIt()
		{
			StartRun();
			RideToWaterWith("powerupSnowball");
			Assert.Equal(ActionCode.SAFETY_SPRING, State);

			for (int i = 0; i < 60 * 20 && State == ActionCode.SAFETY_SPRING; i++)
				PlayerLoop.Frame();
			Assert.True(player.physics.IsOnFloor());
			Assert.True(player.physics.HasFloorBelow());
		}

		[Fact]
		public void ARiderSunkInWaterIsRespawnedPastIt()
		{
			StartRun();
			// A snowmobile does not skip on water: it sinks, a fall death.
			RideToWaterWith("powerupSnowmobile");
			Assert.Equal(ActionCode.DEAD_BY_FALL, State);
			PlayerLoop.Frames(150);
			LihuiInAppAndroid.PayForNextPurchase("2004");
			Vector3 place = GameObject.Find("ResurrectButton").GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);

			for (int i = 0; i < 300 && State != ActionCode.SLIDING; i++)
				PlayerLoop.Frame();
			Assert.Equal(ActionCode.SLIDING, State);
			Assert.True(player.physics.HasFloorBelow());
		}

		[Fact]
		public void LosingFocusPausesAndTheCountdownResumes()
		{
			StartRun();

			PlayerLoop.Broadcast("OnApplicationFocus", false);
			PlayerLoop.Frame();
			Assert.True(PauseManager.Pause);
			Vector3 paused = player.trans.position;
			PlayerLoop.Frames(30);
			Assert.Equal(paused, player.trans.position);

			PauseManager.Instance.ResumeWithCountDown();
			PlayerLoop.Frames(60);
			Assert.True(PauseManager.Pause);
			PlayerLoop.Frames(150);
			Assert.False(PauseManager.Pause);
		}

		[Fact]
		public void AfterThreeWallHitsTheReaperCatchesASlowPlayer()
		{
			StartRun();
			ReaperManager reaper = MonoBehaviorSingleton<ReaperManager>.Instance;
			int hits = MonoBehaviorSingleton<DifficultyParameters>.Instance.GetParametersByDifficulty().reaperMaxPlayerHitWalls;

			// Steering into the side wall: each hit bounces the rider back (HIT_WALL).
			Input.SetKey(KeyCode.RightArrow, true);
			int wallHits = 0;
			for (int i = 0; i < 60 * 10 && !reaper.Active; i++)
			{
				ActionCode before = State;
				PlayerLoop.Frame();
				if (State == ActionCode.HIT_WALL && before != ActionCode.HIT_WALL)
					wallHits++;
			}
			Assert.True(reaper.Active);
			Assert.Equal(hits, wallHits);

			Input.SetKey(KeyCode.RightArrow, false);
			Input.SetKey(KeyCode.DownArrow, true);
			PlayerLoop.Frames(600);

			Assert.Equal(AvatarDeathType.KilledByReaper, player.flags.deathType);
			Assert.False(reaper.Active);
		}
	}
}
