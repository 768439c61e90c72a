using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The run's other jobs, from the InGame scene: the end of a run without resurrect, the pause menu's restart, the perks
	/// GameLogic applies, difficulty by distance and the mode's features, vehicles, birds, weather and the sun cycle.
	/// </summary>
	public class RunJobsTests : GameTest
	{
		private static GUI3DTransitionManager Flow
		{
			get { return MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager; }
		}

		private static PlayerAvatar StartRun()
		{
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			// It keeps well to the left (6 m) of the track's middle, where the birds, power-ups and items come.
			Input.SetKey(KeyCode.LeftArrow, true);
			PlayerLoop.Frames(40);
			Input.SetKey(KeyCode.LeftArrow, false);
			PlayerLoop.Frames(15);
			return CharHelper.GetAvatar();
		}

		/// <summary>A rock (solid) put in the rider's path; rides until it kills them.</summary>
		private static void HitObstacle(PlayerAvatar player)
		{
			GameObject rock = new GameObject("Rock");
			rock.AddComponent<BoxCollider>().center = Vector3.up;
			rock.transform.position = player.trans.position + player.physics.Forward * 3f;
			for (int i = 0; i < 60 && player.Alive; i++)
				PlayerLoop.Frame();
		}

		[Fact]
		public void ADeathWithTheResurrectOfferLeftGoesToTheResultsWithTheCoinsCredited()
		{
			PlayerAvatar player = StartRun();
			player.flags.collectedCoins = 7;
			int cash = PlayerAccount.GameData.PlayerSoftCash;
			HitObstacle(player);
			PlayerLoop.Frames(120);
			Assert.Equal("Resurrect", Flow.CurrentState);

			PlayerLoop.Frames(70);
			Tap("ClickToContinue");
			PlayerLoop.Frames(60);
			Assert.Equal("Result", Flow.CurrentState);
			Assert.Equal(cash + 7, PlayerAccount.GameData.PlayerSoftCash);
		}

		[Fact]
		public void ThePauseMenusRestartStartsANewRunFromTheStart()
		{
			PlayerAvatar player = StartRun();
			PlayerLoop.Frames(300);
			float ridden = player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute;
			MonoBehaviorSingleton<PauseManager>.Instance.SetPause(true);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoInGameMenu", false);
			PlayerLoop.Frames(40);

			Tap("RestartButton");
			PlayerLoop.Frames(60);

			Assert.Equal("Hud", Flow.CurrentState);
			Assert.False(PauseManager.Pause);
			Assert.True(player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute < ridden);
			Assert.True(CharHelper.GetAvatarAlive());
		}

		[Fact]
		public void TheHadesHatGivesAnExtraLifeEachNormalRun()
		{
			PlayerAvatar player = StartRun();
			int lives = player.inventory.GetLives();

			MonoBehaviorSingletonCreate<Shop>.Instance.Equip(4219);
			MonoBehaviorSingleton<GameLogic>.Instance.Reset();

			Assert.Equal(lives + 1, player.inventory.GetLives());
		}

		[Fact]
		public void TheStageFollowsTheDistanceAndTheModeSetsTheFeatures()
		{
			PlayerAvatar player = StartRun();
			DifficultyParameters difficulty = MonoBehaviorSingleton<DifficultyParameters>.Instance;
			DifficultyByDistance[] stages = difficulty.difficultyProgression.difficultyByDistance;
			Assert.Same(stages[0], difficulty.GetChunkDifficultyByDistance(player.physics.lastChunkBelowHitInfo.chunk));
			Assert.True(GameModeManager.AllowResurrect());
			Assert.True(GameModeManager.AllowWeathers());

			// The first stage is 500 m long.
			for (int i = 0; i < 60 * 90 && player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute < 800f; i++)
				PlayerLoop.Frame();

			Assert.Same(stages[1], difficulty.GetChunkDifficultyByDistance(player.physics.lastChunkBelowHitInfo.chunk));
			Assert.True(difficulty.GetDifficultyByDistanceIndex() >= 1);
		}

		[Theory]
		[InlineData("powerupJetpack", VehicleType.Jetpack)]
		[InlineData("powerupSnowball", VehicleType.Snowball)]
		[InlineData("powerupBird", VehicleType.Bird)]
		public void APickedUpVehicleIsEquippedAndRunsOutOfFuel(string id, VehicleType type)
		{
			PlayerAvatar player = StartRun();
			// The power-up in the rider's path, ridden through.
			MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem(id, player.trans.position + player.physics.Forward * 3f, Quaternion.identity, Vector3.one, false);
			for (int i = 0; i < 60 && player.ActiveVehicleType != type; i++)
				PlayerLoop.Frame();
			Assert.Equal(type, player.ActiveVehicleType);
			float fuel = player.ActiveVehicle.fuel;

			PlayerLoop.Frames(60);
			// A bird also lets go by itself where the track ahead is roofed.
			Assert.True(player.ActiveVehicle == null ? type == VehicleType.Bird : player.ActiveVehicle.fuel < fuel);
			PlayerLoop.Frames(60 * 60);
			// Empty, it is let go at the next landing.
			Input.PressKey(KeyCode.Space);
			PlayerLoop.Frames(120);
			Assert.Equal(VehicleType.None, player.ActiveVehicleType);
		}

		[Fact]
		public void ABirdSpawnsBesideTheTrack()
		{
			StartRun();
			Assert.Null(Object.FindObjectOfType<VehicleBird>());

			// One try every 3 to 7 seconds, where the chunk below has no roof (caves have one).
			for (int i = 0; i < 60 * 60 && Object.FindObjectOfType<VehicleBird>() == null; i++)
				PlayerLoop.Frame();

			Assert.NotNull(Object.FindObjectOfType<VehicleBird>());
		}

		[Fact]
		public void AWeatherStartsInTheRun()
		{
			StartRun();
			WeatherManager weather = MonoBehaviorSingleton<WeatherManager>.Instance;
			weather.minTimeBetweenWeathers = weather.maxTimeBetweenWeathers = 1f;
			weather.Reset();
			Assert.Null(weather.ActiveWeather);

			PlayerLoop.Frames(90);

			Assert.NotNull(weather.ActiveWeather);
		}

		[Fact]
		public void TheSunSinksAsTheRunReachesTheNextDifficulty()
		{
			StartRun();
			SunCycleManager sun = MonoBehaviorSingleton<SunCycleManager>.Instance;
			Transform camera = MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.transform;
			float start = sun.sun.position.y - camera.position.y;

			PlayerLoop.Frames(60 * 40);

			Assert.True(sun.sun.position.y - camera.position.y < start - 1f);
		}

		/// <summary>Riding, the camera keeps behind the player and looks down the track; after a death it turns to the body.</summary>
		[Fact]
		public void TheCameraFollowsThePlayerAndWatchesTheBodyAfterADeath()
		{
			PlayerAvatar player = StartRun();
			Transform camera = MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.transform;
			PlayerLoop.Frames(300);
			Vector3 toPlayer = player.trans.position - camera.position;
			Assert.InRange(toPlayer.magnitude, 1f, 15f);
			Assert.True(Vector3.Dot(toPlayer.normalized, player.physics.Forward) > 0.5f);
			Assert.True(Vector3.Dot(camera.forward, player.physics.Forward) > 0.5f);

			HitObstacle(player);
			PlayerLoop.Frames(40);
			Vector3 toBody = (player.avatarDeadTransformToFollow.position - camera.position).normalized;
			Assert.True(Vector3.Dot(camera.forward, toBody) > 0.99f);
		}

		[Fact]
		public void ADeathInAReplyMatchWithRetriesLeftOffersTryAgainAndRetryRunsTheRaceAgain()
		{
			Load("Startup");
			VersusMatchData match = SelectReplyMatch(2);
			Load("InGame");
			PlayerLoop.Frames(300);
			PlayerAvatar player = CharHelper.GetAvatar();

			HitObstacle(player);
			PlayerLoop.Frames(120);
			Assert.Equal("VersusTryAgain", Flow.CurrentState);

			// Once the screen has come in, a retry runs the race again (one more of the receiver's retries).
			PlayerLoop.Frames(120);
			Tap("RetryButton");
			PlayerLoop.Frames(30);
			Assert.Equal("Hud", Flow.CurrentState);
			Assert.True(CharHelper.GetAvatarAlive());
			Assert.Equal(2, match.ReceiverRetries);
		}
	}
}
