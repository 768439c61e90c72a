using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A versus race in the InGame scene (host VersusSetup): the start countdown, the ghost playing its recording back, the
	/// finish.
	/// </summary>
	public class VersusRaceTests : GameTest
	{
		/// <summary>The distance down the track of a recording at a time, between its samples (150 m pieces from 0).</summary>
		/// <summary>A recorded place's distance along the race's track (its pieces as laid: the start piece, then the 150 m ones).</summary>
		private static float Along(GhostRecordedPosition p)
		{
			return MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetTrackDistanceUpToChunk(p.chunkNumber, p.trackDistanceNormalized);
		}

		private static float DistanceAt(GhostRecordedPosition[] path, float time)
		{
			for (int i = 0; i + 1 < path.Length; i++)
			{
				if (time < path[i + 1].time)
				{
					float from = Along(path[i]);
					float to = Along(path[i + 1]);
					return Mathf.Lerp(from, to, (time - path[i].time) / (path[i + 1].time - path[i].time));
				}
			}
			return Along(path[path.Length - 1]);
		}

		[Fact]
		public void AReplyMatchsGhostFollowsTheSendersRunAndFinishes()
		{
			Load("Startup");
			// Stage 1's rider at twice its pace (40 m/s), so it finishes well before the player can.
			VersusMatchData match = SelectReplyMatch(1, 2f);
			GhostRecordedPosition[] path = match.GetSenderPath();
			Load("InGame");

			GhostAvatar ghost = Assert.Single(GhostManager.Instance.GetGhosts());
			Assert.Equal(ActionCode.WAITING_VERSUS_START, ghost.avatarStateMachine.GetCurrentState());
			Assert.Equal(1, match.ReceiverRetries);

			// The countdown (4 s) holds everyone at the line, then the race clock runs.
			PlayerLoop.Frames(120);
			Assert.True(GameLogic.RaceTimePaused);
			Assert.InRange(VersusManager.Instance.StartDelayTimeNormalized, 0.4f, 0.6f);
			// Meanwhile the camera pans along the line behind the riders.
			Transform camera = MonoBehaviorSingleton<CameraFollowPlayer>.Instance.camera.transform;
			Assert.InRange(Vector3.Distance(camera.position, CharHelper.GetAvatar().trans.position), 1f, 12f);
			Assert.True(camera.position.z < CharHelper.GetAvatar().trans.position.z);
			PlayerLoop.Frames(125);
			Assert.False(GameLogic.RaceTimePaused);

			// Ten seconds in, the ghost is where the sender was ten seconds into the race (no rubber banding in a match).
			PlayerLoop.Frames(600);
			float expected = DistanceAt(path, GameLogic.RaceTime);
			Assert.InRange(ghost.ghostRecordingPlayer.travelledDistanceAbsolute, expected - 1f, expected + 1f);
			Assert.Equal(ActionCode.SLIDING, ghost.avatarStateMachine.GetCurrentState());

			// At the end of the recording the ghost has crossed the line; the player, behind, can no longer win.
			for (int i = 0; i < 60 * 60 && ghost.avatarStateMachine.GetCurrentState() != ActionCode.VERSUS_FINISHED; i++)
				PlayerLoop.Frame();
			Assert.Equal(ActionCode.VERSUS_FINISHED, ghost.avatarStateMachine.GetCurrentState());
			Assert.True(ghost.flags.versusEndHit);
			Assert.InRange(GameLogic.RaceTime, path[path.Length - 1].time - 0.1f, path[path.Length - 1].time + 0.1f);
			for (int i = 0; i < 60 * 60 && CharHelper.GetAvatar().avatarStateMachine.GetCurrentState() != ActionCode.VERSUS_FINISHED; i++)
				PlayerLoop.Frame();
			Assert.True(CharHelper.GetAvatarFlags().versusEndHit);
			Assert.False(VersusManager.Instance.CurrentVersusWon);
		}

		/// <summary>
		/// The stage's trap bundles are laid only past its clear start; a jaw is solid, and a weapon fires at the player who
		/// enters its trigger, its shot killing them.
		/// </summary>
		[Fact]
		public void AStagesTrapsAreLaidPastItsClearStartAndAWeaponsShotKillsThePlayer()
		{
			Load("Startup");
			VersusSinglePlayerData stage = MonoBehaviorSingleton<VersusListManager>.Instance.singlePlayerVersus[0];
			LevelStartPreferences.SelectVersusSinglerPlayer(stage);
			Load("InGame");
			PlayerLoop.Frames(10);
			ItemWeapon weapon = null;
			foreach (TrackChunkBehavior chunk in Object.FindObjectsOfType<TrackChunkBehavior>())
				foreach (Item item in chunk.items)
					if (item.itemType == ItemType.Trap)
					{
						Assert.True(chunk.chunk.absoluteDistance >= stage.trapsBundlePlacerTrack.startingDistanceWithoutItems);
						Assert.Equal(item is ItemTrapJaw, !item.GetComponent<Collider>().isTrigger);
						weapon = item as ItemWeapon ?? weapon;
					}
			Assert.NotNull(weapon);

			// The weapon put in the player's path, 60 m ahead and facing them: riding into its trigger fires the shot, which
			// flies back up the track into the player.
			PlayerAvatar player = CharHelper.GetAvatar();
			weapon.transform.position = player.trans.position + player.physics.Forward * 60f;
			weapon.transform.rotation = Quaternion.LookRotation(-player.physics.Forward, player.physics.Up);
			for (int i = 0; i < 60 * 10 && player.Alive; i++)
				PlayerLoop.Frame();
			Assert.True(weapon.itemActive);
			Assert.True(weapon.shoots[0].collider.enabled);
			Assert.False(player.Alive);
			Assert.Equal(AvatarDeathType.Obstacle, player.flags.deathType);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
