/*
 * Plays the InGame scene with the real TrackManager and PlayerAvatar, moving time on with
 * PlayerLoop frames. It checks that chunks stream ahead and drop behind, that items put in the
 * rider's way are picked up, and that a tree shakes and settles. Items are created through
 * ItemFactory a few metres along player.physics.Forward, so the rider's own motion reaches them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The track in a run, through TrackManager and the player.
	/// </summary>
	public class TrackRunTests : GameTest
	{
		[Fact]
		public void AResetLaysTrackAheadOfThePlayerAndStreamsItAsTheyRide()
		{
			Load("InGame");
			TrackManager track = MonoBehaviorSingleton<TrackManager>.Instance;
			PlayerAvatar player = CharHelper.GetAvatar();
			PlayerLoop.Frames(2);

			Assert.NotNull(track.CurrentPath.GetChunkBehavior(0));
			// After two frames the track is laid until the last chunk is at least
			// MaxVisibileDistance away or the chunk count has reached MaxChunks.
			Assert.True(track.CurrentPath.GetLastChunkDistanceToPlayer(player) >= track.MaxVisibileDistance || track.CurrentPath.ChunksAliveCount == track.MaxChunks);
			int lastId = track.CurrentPath.GetLastChunk().id;

			// 2400 frames are 40 s at 60 fps: by then the rider is past 300 m, chunk 0 has gone
			// and chunks with newer ids have been laid.
			PlayerLoop.Frames(60 * 40);

			Assert.True(player.physics.lastChunkBelowHitInfo.pathDistanceAbsolute > 300f);
			Assert.Null(track.CurrentPath.GetChunkBehavior(0));
			Assert.True(track.CurrentPath.GetLastChunk().id > lastId);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void ThePlayerPicksUpACoinAndAVehiclePowerUp()
		{
			Load("InGame");
			PlayerLoop.Frames(2);
			PlayerAvatar player = CharHelper.GetAvatar();

			// Each put in the rider's path, and ridden through.
			Item coin = MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem("skully", player.trans.position + player.physics.Forward * 2f, Quaternion.identity, Vector3.one, false);
			// The wait is capped at 30 frames and ends early once the coin is deactivated.
			for (int i = 0; i < 30 && coin.gameObject.activeSelf; i++)
				PlayerLoop.Frame();
			Assert.Equal(1, player.flags.collectedCoins);
			Assert.False(coin.gameObject.activeSelf);

			MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem("powerupSnowmobile", player.trans.position + player.physics.Forward * 3f, Quaternion.identity, Vector3.one, false);
			for (int i = 0; i < 30 && player.ActiveVehicleType != VehicleType.Snowmobile; i++)
				PlayerLoop.Frame();
			Assert.Equal(VehicleType.Snowmobile, player.ActiveVehicleType);
			float fuel = player.ActiveVehicle.fuel;
			PlayerLoop.Frames(60);
			// A second on the snowmobile uses up some of its fuel.
			Assert.True(player.ActiveVehicle.fuel < fuel);
		}

		/// <summary>A tree shakes when the player rides into it, and settles back after the shake.</summary>
		[Fact]
		public void ATreeRiddenIntoShakesAndSettles()
		{
			Load("InGame");
			PlayerLoop.Frames(2);
			PlayerAvatar player = CharHelper.GetAvatar();
			ItemShakeable tree = (ItemShakeable)MonoBehaviorSingleton<ItemFactory>.Instance.CreateItem("tree", player.trans.position + player.physics.Forward * 3f, Quaternion.identity, Vector3.one, false);
			Quaternion rest = tree.model.transform.localRotation;

			ParticleSystem snow = MonoBehaviorSingleton<ParticleSystemManager>.Instance.treeShakeSnow;
			// Snow from the tree shake starting marks the hit; the wait is capped at 60 frames.
			for (int i = 0; i < 60 && !snow.isPlaying; i++)
				PlayerLoop.Frame();
			Assert.True(snow.isPlaying);
			PlayerLoop.Frames(10);
			// Ten frames later the model points away from its rest rotation; sixty more and it is
			// back within 0.01.
			Assert.True(Vector3.Distance(rest * Vector3.forward, tree.model.transform.localRotation * Vector3.forward) > 0.01f);
			PlayerLoop.Frames(60);
			Assert.True(Vector3.Distance(rest * Vector3.forward, tree.model.transform.localRotation * Vector3.forward) < 0.01f);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
