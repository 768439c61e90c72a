/*
 * Tests the track's data and generation apart from the run loop. Segment files from SegmentsLoader
 * are read and written again with DataSerializer, and deserializing is checked for how it keeps
 * field values. TrackPath is built directly on a generator and grown by the local Stream helper.
 * Other tests cover the tutorial generator waiting for its door, the BloodSplat pool and the gore
 * setting, a cave-only generator, and the editor behaviours. Every test but the two data tests
 * loads InGame first.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TrackTests : GameTest
	{
		[Fact]
		public void ASegmentOfTheLibraryRoundTripsThroughTheDataSerializer()
		{
			// The icy caves subgroup holds exactly two segments, in this order.
			Segment[] segments = SegmentsLoader.GetGroup(SegmentsLoader.GROUP_NORMAL, SegmentsLoader.SUBGROUP_ICY_CAVES);

			Assert.Equal(new[] { "CaveCurve", "CaveSlope" }, segments.Select(s => s.id));
			SegmentSequence cave = Assert.IsType<SegmentSequence>(segments[0]);
			Assert.Equal(2, cave.chunks.Length);
			Assert.Equal(2, cave.itemsSets.Length);
			Assert.IsType<SidewallMeshGeneratorCave>(cave.chunks[0].sidewallMeshGenerator);
			Assert.IsType<WaypointModifierCaveLighting>(cave.chunks[0].waypointModifier);
			Assert.Equal(17f, cave.chunks[0].waypoints[1].halfWidth);
			Assert.Equal("skully", cave.itemsSets[0].items[0].itemId);

			// Written again, the segment gives back the bytes it was read from.
			byte[] file = File.ReadAllBytes(Path.Combine(Resources.Folder, "Segments", SegmentsLoader.GROUP_NORMAL, SegmentsLoader.SUBGROUP_ICY_CAVES, "CaveCurve.bytes"));
			// Writing must give the file back byte for byte, so field order and encoding have to
			// match the reader's.
			Assert.Equal(file, DataSerializer.Serialize(cave, SegmentFactory.Instance));
		}

		[Fact]
		public void AKeyTheDataLeavesOutKeepsTheFieldsValue()
		{
			// Only itemId and an empty path are set; every other rail field keeps its default.
			SegmentItemReferenceRail rail = new SegmentItemReferenceRail { itemId = "rail", path = new SegmentItemReferenceRailPoint[0] };
			SegmentItemsSet set = new SegmentItemsSet { items = new SegmentItemReference[] { rail } };
			byte[] bytes = DataSerializer.Serialize(set, SegmentItemsSetFactory.Instance);

			// The factory's type brings back the subclass; the hill and the rail keep the values nothing wrote over.
			SegmentItemsSet read = (SegmentItemsSet)DataSerializer.Deserialize(bytes, SegmentItemsSetFactory.Instance);
			SegmentItemReferenceRail readRail = Assert.IsType<SegmentItemReferenceRail>(read.items[0]);
			Assert.Equal("rail", readRail.itemId);
			Assert.Equal(20, readRail.splineStepCount);
			Assert.Equal(Vector3.one, readRail.scale);

			SidewallMeshGeneratorHill hill = new SidewallMeshGeneratorHill { sidewallLength = 120f };
			SidewallMeshGeneratorHill over = new SidewallMeshGeneratorHill { sidewallAngle = 40f };
			// Deserializing into an existing object: over ends up with the hill's length of 120,
			// and its own angle of 40 is replaced by 15.
			DataSerializer.Deserialize(over, DataSerializer.Serialize(hill, SidewallMeshGeneratorFactory.Instance));
			Assert.Equal(120f, over.sidewallLength);
			Assert.Equal(15f, over.sidewallAngle);
		}

		[Fact]
		public void APathStreamsChunksAheadOfThePlayerAndDropsThoseBehindWithTheirItems()
		{
			Load("InGame");
			TrackGenerator generator = PortalTrackGenerator.Instance;
			generator.RandomizeSeed();
			// A new random seed, then Init, before a path is built on the generator.
			generator.Init();
			TrackPath path = new TrackPath(generator, Vector3.zero, Quaternion.identity);
			// A bare transform is enough as the player, since the path only measures distances to
			// it.
			Transform player = new GameObject("Player").transform;

			path.AddStraightChunk(100f);
			Stream(path, player);
			// The items queued for the chunks laid so far are created.
			path.CreateItemsInQueue(999);

			// Each chunk starts where the one before ends, and has its mesh and collider on the track layer.
			TrackChunkBehavior[] chunks = Enumerable.Range(0, path.ChunksAliveCount).Select(i => path.GetChunkBehavior(i)).ToArray();
			Assert.True(chunks.Length > 3);
			for (int i = 1; i < chunks.Length; i++)
			{
				TrackChunk last = chunks[i - 1].chunk;
				// Each chunk's absoluteDistance is the previous one's plus its length, and it
				// starts within 1 cm of the previous chunk's last waypoint in world space.
				Assert.Equal(last.absoluteDistance + last.Length(), chunks[i].chunk.absoluteDistance, 2);
				Assert.True(Vector3.Distance(last.TransformLocalPositionToGlobal(last.LastWaypoint().position), chunks[i].chunk.position) < 0.01f);
			}
			Assert.True(path.GetLastChunkDistanceToPlayer(player) >= 500f);
			Assert.Equal(TrackChunkBehavior.TRACK_LAYER, chunks[1].gameObject.layer);
			Assert.NotEmpty(chunks[1].GetComponent<MeshFilter>().sharedMesh.vertices);
			// The collider uses the same mesh object as the renderer.
			Assert.Same(chunks[1].GetComponent<MeshFilter>().sharedMesh, chunks[1].GetComponent<MeshCollider>().sharedMesh);
			Item coin = chunks[1].items.First(item => item.itemId == "skully");
			Assert.True(coin.gameObject.activeSelf);

			// The player rides on 400 m: the track ahead grows and the chunks behind go, their items back to the pool.
			TrackChunkHitInfo ahead = path.GetChunkAheadInfo(chunks[0].chunk, 0f, 400f);
			player.position = ahead.hitPoint + ahead.hitNormal;
			TrackChunkHitInfo below = path.GetChunkBelowInfoWithoutPlatforms(player.position, Vector3.down, Vector3.forward, 1f);
			Assert.Same(ahead.chunk, below.chunk);
			Assert.Equal(1f, below.hitDistance, 2);
			// Called with the id one below the chunk under the player.
			path.RemoveChunksWithIdBelow(below.chunk.id - 1);
			Stream(path, player);
			// The frame lets the destroyed objects go; Assert.False(chunks[1]) uses
			// UnityEngine.Object's bool check, which is false once the object is destroyed.
			PlayerLoop.Frame();

			Assert.Null(path.GetChunkBehavior(1));
			Assert.False(chunks[1]);
			Assert.False(coin.gameObject.activeSelf);
			// The coin is inactive and no longer attached to any chunk.
			Assert.Null(coin.attachedChunk);
			Assert.True(path.GetLastChunk().id > chunks[chunks.Length - 1].chunk.id);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void TheTutorialLaysItsNextStepWhenThePlayerPassesTheStepsDoor()
		{
			Load("InGame");
			TutorialTrackGenerator tutorial = TutorialTrackGenerator.Instance;
			tutorial.Reset(0);
			tutorial.Init();
			TrackPath path = new TrackPath(tutorial, Vector3.zero, Quaternion.identity);

			// The tutorial lays one step; the second AddChunk returns null because nothing more is
			// laid until the door is passed.
			TrackChunkBehavior step = path.AddChunk();
			Assert.Null(path.AddChunk());
			Assert.Equal("TutorialStep1", path.GetLastChunk().segment.id);
			path.CreateItemsInQueue(999);
			TutorialDoor door = Assert.IsType<TutorialDoor>(step.items.Single(item => item.itemId == "tutorialdoor"));

			// A body on the player's layer (12) put in the door's trigger: the door opens.
			GameObject player = new GameObject("Player") { layer = ItemActivable.PLAYER_LAYER };
			// A collider and a Rigidbody, because Unity only raises trigger events when one of the
			// two bodies has a Rigidbody.
			player.AddComponent<BoxCollider>();
			player.AddComponent<Rigidbody>();
			player.transform.position = door.transform.position;
			PlayerLoop.Frames(90);

			// After 90 frames the two leaves have slid out to −7.5 and +7.5, and the generator
			// lays step 2.
			Assert.Equal(-7.5f, door.door1.localPosition.x, 3);
			Assert.Equal(7.5f, door.door2.localPosition.x, 3);
			Assert.NotNull(path.AddChunk());
			Assert.Equal("TutorialStep2", path.GetLastChunk().segment.id);
			Assert.Empty(PlayerLoop.Errors);
		}

		[Fact]
		public void BloodSplatsArePooledOnlyWithGoreOn()
		{
			ConfigParams.Instance.SetGore(false);
			Load("InGame");
			// With gore off, the pool hands out nothing.
			Assert.Null(MonoBehaviorSingleton<CycledPool<BloodSplat>>.Instance.GetNext());

			ConfigParams.Instance.SetGore(true);
			Load("InGame");
			CycledPool<BloodSplat> pool = MonoBehaviorSingleton<CycledPool<BloodSplat>>.Instance;
			BloodSplat first = pool.GetNext();
			Assert.True(first.gameObject.activeSelf);
			// The pool is a ring: with a pool size of 4, the first splat is followed by three
			// others, and the fifth call gives the first one again.
			for (int i = 1; i < pool.poolSize; i++)
				Assert.NotSame(first, pool.GetNext());
			// Round the ring, the oldest splat is handed out again.
			Assert.Same(first, pool.GetNext());
		}

		[Fact]
		public void ACaveChunkGetsItsWallsRoofEntranceAndLamps()
		{
			Load("InGame");
			TrackGenerator generator = new GameObject("Caves").AddComponent<CaveGenerator>();
			generator.Init();
			TrackPath path = new TrackPath(generator, Vector3.zero, Quaternion.identity);

			// An open straight chunk first, so the cave is entered from the open.
			TrackChunkBehavior open = path.AddStraightChunk(100f);
			TrackChunkBehavior cave = path.AddChunk();
			path.CreateItemsInQueue(999);

			Assert.True(cave.chunk.sidewallMeshGenerator.hasCeiling);
			// Walls and roof give the cave mesh more than twice the vertices of the open chunk.
			Assert.True(cave.GetComponent<MeshFilter>().sharedMesh.vertices.Length > 2 * open.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
			// Coming out of the open, the cave gets its entrance; its lamps light every so often.
			Assert.Contains(cave.items, item => item.itemId == "caveentrance");
			Color32[] colours = cave.chunk.interpolatedWaypoints.Select(wp => wp.sidewallColor).ToArray();
			Assert.Contains(colours, c => c.r == 255);
			Assert.Contains(colours, c => c.r == 128);
		}

		[Fact]
		public void TheEditorBehavioursRestoreASegmentAndMarkAChunk()
		{
			Load("InGame");
			byte[] file = File.ReadAllBytes(Path.Combine(Resources.Folder, "Segments", SegmentsLoader.GROUP_EASY, SegmentsLoader.SUBGROUP_FROZEN_LANE, "FlatCurve.bytes"));
			GameObject editor = new GameObject("FlatCurve");
			// With the object inactive, AddComponent does not run the component's Awake, so
			// encodedData is set before activation runs it.
			editor.SetActive(false);
			SegmentGeneratorEditorBehavior segmentEditor = editor.AddComponent<SegmentGeneratorEditorBehavior>();
			segmentEditor.encodedData = StringUtil.EncodeTo64(file);
			editor.SetActive(true);
			// The cache then fills segmentGenerator from the encoded file.
			SegmentSerializationCache.InitSegmentGeneratorEditor(segmentEditor);

			SegmentSequence segment = Assert.IsType<SegmentSequence>(segmentEditor.segmentGenerator);
			TrackChunk chunk = segment.chunks[0];
			chunk.Init(8);
			chunk.InitPosition(Vector3.zero, Quaternion.identity);
			TrackChunkEditorBehavior chunkEditor = new GameObject("Chunk").AddComponent<TrackChunkEditorBehavior>();
			chunkEditor.InitFromChunk(chunk);

			Assert.NotNull(chunkEditor.transform.Find("Start Position").GetComponent<ArrowEditorBehavior>());
			Assert.Equal(chunk.waypoints.Length, chunkEditor.transform.Find("Waypoints").childCount);
			// One child per waypoint, named "Waypoint-N", placed at that waypoint's position.
			Assert.Equal(chunk.waypoints[2].position, chunkEditor.transform.Find("Waypoints/Waypoint-2").localPosition);
			Mesh preview = new Mesh();
			// The preview mesh is filled without any second mesh passed in.
			TrackChunkEditorBehavior.DrawTrack(chunk, null, preview, new MeshBuilder());
			Assert.NotEmpty(preview.vertices);
			Assert.Empty(PlayerLoop.Errors);
		}

		/// <summary>A generator of caves only, for the path to lay a cave after the open start.</summary>
		private class CaveGenerator : TrackGenerator
		{
			protected override Segment GetNextSegment()
			{
				// Returns the first icy caves segment on every call.
				return SegmentsLoader.GetGroup(SegmentsLoader.GROUP_NORMAL, SegmentsLoader.SUBGROUP_ICY_CAVES)[0];
			}
		}

		/// <summary>Adds chunks as TrackManager does, while the track's end is in sight and under 12 chunks.</summary>
		private static void Stream(TrackPath path, Transform player)
		{
			// Growth stops at 500 m of straight-line distance, at 12 live chunks, or at 700 m
			// along the track, whichever comes first.
			while (path.GetLastChunkDistanceToPlayer(player) < 500f && path.ChunksAliveCount < 12 && path.GetLastChunkTrackDistanceToPlayer(player) < 700f)
			{
				path.AddChunk();
			}
		}
	}
}
