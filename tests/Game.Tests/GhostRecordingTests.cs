using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Ghost recordings packed by the game's serializer (column arrays, half floats, gzip) and read back.</summary>
	public class GhostRecordingTests : GameTest
	{
		private static GhostRecordedPosition[] Recording(int count)
		{
			GhostRecordedPosition[] positions = new GhostRecordedPosition[count];
			for (int i = 0; i < count; i++)
			{
				positions[i].time = i * 5f / 60f;
				positions[i].chunkNumber = 3 + i / 40;
				positions[i].trackDistanceNormalized = (i % 40) / 40f;
				positions[i].trackPositionOffset = new Vector3(-1.5f + (i % 7) * 0.5f, 0.25f * (i % 3), -0.125f);
				positions[i].localRotation = Quaternion.AngleAxis(i, Vector3.up);
				positions[i].animationFlags = GhostRecorderAnimationFlags.OnFloor | (i % 10 == 0 ? GhostRecorderAnimationFlags.Jumping : 0);
				positions[i].animationTrackRotation = (i % 11) - 5f;
				positions[i].animationBrakingDirection = i % 2 == 0 ? 1f : -1f;
			}
			positions[count - 1].animationFlags = GhostRecorderAnimationFlags.EndRaceHit;
			return positions;
		}

		[Fact]
		public void ARecordingRoundTripsThroughTheSerializer()
		{
			GhostRecordedPosition[] recorded = Recording(300);

			byte[] bytes = GhostRecorderSerializer.Serialize(recorded);
			GhostRecordedPosition[] read = GhostRecorderSerializer.Deserialize(bytes);

			Assert.Equal(recorded.Length, read.Length);
			for (int i = 0; i < recorded.Length; i++)
			{
				// Times, chunks and flags are kept exactly; the rest goes through half floats (about 3 digits).
				Assert.Equal(recorded[i].time, read[i].time);
				Assert.Equal(recorded[i].chunkNumber, read[i].chunkNumber);
				Assert.Equal(recorded[i].animationFlags, read[i].animationFlags);
				Assert.Equal(recorded[i].trackDistanceNormalized, read[i].trackDistanceNormalized, 0.001f);
				Assert.Equal(recorded[i].trackPositionOffset.x, read[i].trackPositionOffset.x, 0.002f);
				Assert.Equal(recorded[i].trackPositionOffset.y, read[i].trackPositionOffset.y, 0.002f);
				Assert.Equal(recorded[i].trackPositionOffset.z, read[i].trackPositionOffset.z, 0.002f);
				Assert.Equal(recorded[i].localRotation.y, read[i].localRotation.y, 0.001f);
				Assert.Equal(recorded[i].localRotation.w, read[i].localRotation.w, 0.001f);
				Assert.Equal(recorded[i].animationTrackRotation, read[i].animationTrackRotation, 0.005f);
				Assert.Equal(recorded[i].animationBrakingDirection, read[i].animationBrakingDirection);
			}
			// Packed: well under the 8 floats and 2 ints a sample takes in memory.
			Assert.True(bytes.Length < recorded.Length * 10, "packed size " + bytes.Length);
		}

		[Theory]
		[InlineData("versus1", 1)]
		[InlineData("versus2", 2)]
		[InlineData("versus3", 3)]
		public void TheStagesRecordingsLoadAsGhostManagerReadsThemAndEndAtTheFinish(string stage, int riders)
		{
			UnityEngine.Object[] recordings = Resources.LoadAll("GhostRecordings/" + stage, typeof(TextAsset));

			Assert.Equal(riders, recordings.Length);
			foreach (TextAsset recording in recordings)
			{
				GhostRecordedPosition[] path = GhostRecorderSerializer.Deserialize(recording.bytes);
				Assert.True(path.Length > 100);
				// From where the player starts: the start piece (chunk 1, after the opening straight).
				Assert.Equal(1, path[0].chunkNumber);
				GhostRecordedPosition last = path[path.Length - 1];
				// The finish flag: the start of the finish piece, after the start piece and six 150 m pieces (1050 m).
				Assert.Equal(GhostRecorderAnimationFlags.OnFloor | GhostRecorderAnimationFlags.EndRaceHit, last.animationFlags);
				Assert.Equal(8, last.chunkNumber);
				Assert.Equal(0f, last.trackDistanceNormalized);
				for (int i = 1; i < path.Length; i++)
					Assert.True(path[i].time > path[i - 1].time);
			}
		}

		[Fact]
		public void BadOrEmptyDataGivesAnEmptyRecording()
		{
			Assert.Empty(GhostRecorderSerializer.Deserialize(GhostRecorderSerializer.Serialize(new GhostRecordedPosition[0])));
			Assert.Empty(GhostRecorderSerializer.Deserialize(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }));

			// A recording cut short: the gzip data is whole but the arrays end early.
			byte[] whole = GhostRecorderSerializer.Serialize(Recording(50));
			byte[] raw;
			using (var input = new GZipInputStream(new System.IO.MemoryStream(whole)))
			using (var output = new System.IO.MemoryStream())
			{
				input.CopyTo(output);
				raw = output.ToArray();
			}
			var cut = new System.IO.MemoryStream();
			using (var zip = new GZipOutputStream(cut))
				zip.Write(raw, 0, raw.Length / 2);
			Assert.Empty(GhostRecorderSerializer.Deserialize(cut.ToArray()));

			// A newer version than the game knows is refused.
			raw[0] = 2;
			var newer = new System.IO.MemoryStream();
			using (var zip = new GZipOutputStream(newer))
				zip.Write(raw, 0, raw.Length);
			Assert.Empty(GhostRecorderSerializer.Deserialize(newer.ToArray()));
		}
	}
}
