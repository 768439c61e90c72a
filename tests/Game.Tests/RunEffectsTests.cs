using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The run's effects, as the host puts them on the player, the camera, the GUI and the track's prefabs (RunEffects): the
	/// landing's snow splash, the sprint's particles and zoom, the camera's shake after a long fall, the world dimmed behind the
	/// death's offer, the weapon shot's trail, the ghost's animation, the skully multiplier on the results; and the run's data:
	/// power-ups spaced out, free birds over the rider's head.
	/// </summary>
	public class RunEffectsTests : GameTest
	{
		private static PlayerAvatar StartRun(bool keepLeft = true)
		{
			ConfigParams.Instance.IncrementPlaysCount();
			Load("InGame");
			// Well to the left of the track's middle, where the birds, power-ups and items come.
			Input.SetKey(KeyCode.LeftArrow, keepLeft);
			PlayerLoop.Frames(40);
			Input.SetKey(KeyCode.LeftArrow, false);
			PlayerLoop.Frames(15);
			return CharHelper.GetAvatar();
		}

		private static void RunUntil(System.Func<bool> done, int frames = 600)
		{
			for (int i = 0; i < frames && !done(); i++)
				PlayerLoop.Frame();
			Assert.True(done());
		}

		/// <summary>A rock (solid) put in the rider's path; rides until it kills them, and on to the death's offer.</summary>
		private static void DieOnARock(PlayerAvatar player)
		{
			GameObject rock = new GameObject("Rock");
			rock.AddComponent<BoxCollider>().center = Vector3.up;
			rock.transform.position = player.trans.position + player.physics.Forward * 3f;
			RunUntil(() => MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == "Resurrect", 240);
		}

		[Fact]
		public void ALandingSplashesSnowWhereTheRiderComesDownAndSprintingStreamsParticles()
		{
			PlayerAvatar player = StartRun();
			ParticleSystem splash = MonoBehaviorSingleton<ParticleSystemManager>.Instance.playerSnowSplash;
			Assert.False(splash.isPlaying);
			Input.PressKey(KeyCode.Space);
			RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.JUMPING, 10);
			RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.SLIDING, 120);
			PlayerLoop.Frame();
			Assert.True(splash.isPlaying);
			Assert.InRange(Vector3.Distance(splash.transform.position, player.trans.position), 0f, 6f);

			// Jump held on the floor is a sprint; the camera zooms in on it (CameraDollyZoomFx, which the camera requires).
			ParticleSystem sprint = player.GetComponentInChildren<SprintParticles>().particleSystem;
			Camera camera = MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera;
			float fieldOfView = camera.fieldOfView;
			Assert.False(sprint.enableEmission);
			Input.SetKey(KeyCode.Space, true);
			RunUntil(() => player.avatarStateMachine.GetCurrentState() == ActionCode.SPRINTING, 60);
			PlayerLoop.Frames(10);
			Assert.True(sprint.enableEmission);
			Assert.True(camera.fieldOfView > fieldOfView + 1f);
			Input.SetKey(KeyCode.Space, false);
		}

		[Fact]
		public void ALongFallShakesTheCameraWhenTheRiderLands()
		{
			PlayerAvatar player = StartRun();
			CameraFollowPlayer follow = MonoBehaviorSingleton<CameraFollowPlayer>.Instance;
			MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem("powerupJetpack", player.trans.position + player.physics.Forward * 3f, Quaternion.identity, Vector3.one, false);
			RunUntil(() => player.ActiveVehicleType == VehicleType.Jetpack, 60);
			// Four seconds up on the jetpack, then let go: a fall of some 35 m.
			Input.SetKey(KeyCode.Space, true);
			PlayerLoop.Frames(240);
			Input.SetKey(KeyCode.Space, false);
			PlayerLoop.Frames(30);
			Assert.False(player.physics.IsOnFloor());
			Assert.Equal(Vector3.zero, follow.shakeOffset);

			RunUntil(() => player.physics.IsOnFloor(), 180);
			PlayerLoop.Frames(2);
			Assert.NotEqual(Vector3.zero, follow.shakeOffset);
			PlayerLoop.Frames(60);
			Assert.Equal(Vector3.zero, follow.shakeOffset);
		}

		[Fact]
		public void TheWorldDimsBehindTheDeathsOffer()
		{
			PlayerAvatar player = StartRun();
			// The scene's colour (a cave's is darker) at full brightness on the HUD.
			Light light = MonoBehaviorSingleton<LightingManager>.Instance.sceneLight;
			float bright = light.color.g;

			DieOnARock(player);
			PlayerLoop.Frames(10);
			Assert.True(light.color.g < bright * 0.5f);
		}

		[Fact]
		public void TheWeaponsShotTrailsAStreakThatStretchesAsItFliesAndGoesWhenItReachesTheRider()
		{
			PlayerAvatar player = StartRun();
			Item weapon = MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem("trapweapon", player.trans.position + player.physics.Forward * 60f, Quaternion.LookRotation(-player.physics.Forward), Vector3.one, false);
			StretchableBySpeed trail = weapon.GetComponentInChildren<StretchableBySpeed>();
			PlayerLoop.Frames(2);
			Assert.Equal(0f, trail.trail.transform.localScale.z);

			// The rider enters the weapon's zone (40 m) and the shot comes.
			RunUntil(() => trail.trail.transform.localScale.z > 0f, 180);
			float stretch = trail.trail.transform.localScale.z;
			PlayerLoop.Frames(5);
			Assert.True(trail.trail.transform.localScale.z > stretch);
			Assert.True(trail.trail.activeSelf);

			// The shot kills the rider it reaches, and its streak passes it.
			RunUntil(() => !player.Alive, 120);
			RunUntil(() => !trail.trail.activeSelf, 10);
		}

		[Fact]
		public void AGhostsAnimationPlaysItsRecordingBack()
		{
			Load("Startup");
			VersusMatchData match = SelectReplyMatch(1);
			Load("InGame");
			GhostAvatar ghost = Assert.Single(GhostManager.Instance.GetGhosts());
			Animator animator = ghost.avatarGameObject.GetComponent<Animator>();

			// At the line, ready to go; then riding down at its recorded speed.
			PlayerLoop.Frames(60);
			Assert.True(animator.GetBool("sprinting"));
			PlayerLoop.Frames(60 * 8);
			Assert.Equal(ActionCode.SLIDING, ghost.avatarStateMachine.GetCurrentState());
			Assert.True(animator.GetBool("onfloor"));
			Assert.Equal(ghost.ghostRecordingPlayer.currentSpeed / ghost.attributes.MaxSpeed, animator.GetFloat("normalizedSpeed"), 3);
			Assert.True(animator.GetFloat("normalizedSpeed") > 0.5f);
		}

		[Fact]
		public void TheResultsTellTheSkullyMultiplierBought()
		{
			PlayerAccount.GameData.PlayerHardCash = 20;
			Assert.True(MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(110));
			PlayerAvatar player = StartRun();
			DieOnARock(player);
			PlayerLoop.Frames(70);
			Tap("ClickToContinue");
			RunUntil(() => MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == "Result", 120);

			Assert.Equal("x2", GameObject.Find("SkullyMultiplier").GetComponent<GUI3DText>().Text);
		}

		[Fact]
		public void PowerUpsComeEveryThreeHundredMetresOrSo()
		{
			PlayerAvatar player = StartRun();
			// Each power-up put on the track (a pooled one may come again at another place).
			HashSet<(PowerUpVehicle, Vector3)> placed = new HashSet<(PowerUpVehicle, Vector3)>();
			for (int i = 0; i < 60 * 90 && player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute < 1200f; i++)
			{
				PlayerLoop.Frame();
				foreach (PowerUpVehicle p in Object.FindObjectsOfType<PowerUpVehicle>())
					placed.Add((p, p.transform.position));
			}
			Assert.True(player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute >= 1200f);
			// The track ahead is laid some chunks beyond the rider, so up to 1200 m and what is seen past it.
			Assert.InRange(placed.Count, 2, 6);
		}

		[Fact]
		public void AFreeBirdFliesOverTheRidersHeadAndIsNotCaughtByRidingUnderIt()
		{
			PlayerAvatar player = StartRun(false);
			RunUntil(() => Object.FindObjectOfType<VehicleBird>() != null, 60 * 20);
			VehicleBird bird = Object.FindObjectOfType<VehicleBird>();
			Assert.InRange(bird.collider.bounds.min.y - player.collider.bounds.max.y, 0.1f, 2.45f);

			PlayerLoop.Frames(120);
			Assert.NotEqual(ActionCode.USING_BIRD, player.avatarStateMachine.GetCurrentState());
			Assert.False(bird.IsOnAvatar);
		}
	}
}
