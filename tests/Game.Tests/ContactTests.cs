/*
 * Checks the engine's trigger and collision callbacks. One body with a Rigidbody is moved one unit
 * along z per frame past things placed along its path, and each thing's Recorder logs, in order,
 * the events it receives.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The contacts the engine reports, which the pick-ups, hits, racers and doors rest on.
	/// </summary>
	public class ContactTests : GameTest
	{
		/// <summary>
		/// Logs each event as text. It has no collision-exit handler, so leaving the wall records
		/// nothing.
		/// </summary>
		private class Recorder : MonoBehaviour
		{
			public readonly List<string> got = new List<string>();
			private void OnTriggerEnter(Collider other) { got.Add("enter " + other.name); }
			private void OnTriggerExit(Collider other) { got.Add("exit " + other.name); }
			private void OnCollisionEnter(Collision collision) { got.Add("hit " + collision.collider.name); }
		}

		private static Recorder Thing(string name, float z, bool trigger)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(0f, 0f, z);
			go.AddComponent<BoxCollider>().isTrigger = trigger;
			return go.AddComponent<Recorder>();
		}

		[Fact]
		public void ABodyMovedThroughThingsIsToldOnceEachWayBothSidesHearItAndDisabledOrInactiveOnesAreLeftOut()
		{
			Recorder body = Thing("Body", 0f, false);
			body.gameObject.AddComponent<Rigidbody>();
			Recorder gate = Thing("Gate", 5f, true);
			Thing("Wall", 10f, false);
			Thing("Off", 15f, false).collider.enabled = false;
			Thing("Gone", 20f, false).gameObject.SetActive(false);
			// Two things without a body overlap, and are not told.
			Recorder still = Thing("Still", 30f, true);
			Thing("Rock", 30f, false);

			// The body stops at z = 25, short of Still and Rock at 30.
			for (int z = 0; z <= 25; z++)
			{
				body.transform.position = new Vector3(0f, 0f, z);
				PlayerLoop.Frame();
			}

			// The gate, a trigger, gives an enter and an exit; the wall gives one hit; Off and
			// Gone give nothing.
			Assert.Equal(new[] { "enter Gate", "exit Gate", "hit Wall" }, body.got);
			Assert.Equal(new[] { "enter Body", "exit Body" }, gate.got);
			Assert.Empty(still.got);
		}
	}
}
