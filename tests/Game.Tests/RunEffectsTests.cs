using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The run's data (RunEffects): power-ups spaced out, free birds over the rider's head.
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

		private static void Tap(string name)
		{
			Vector3 place = GameObject.Find(name).GetComponent<GUI3DInteractiveObject>().RealPosition();
			Input.SetMouse(place, 0, true);
			PlayerLoop.Frame();
			Input.SetMouse(place, 0, false);
			PlayerLoop.Frame();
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
