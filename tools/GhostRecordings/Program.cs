using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes the ghost recordings GhostManager loads from Resources "GhostRecordings/&lt;stage id&gt;", one file a rider, as
/// GhostRecorder would record them and GhostRecorderSerializer packs them: a sample every fifth frame at 60 frames a
/// second, the pose relative to the chunk under the rider (its id, the distance into it, the offset from the track's
/// middle), ending with the finish (EndRaceHit). The race's track is TrackManager's opening 100 m straight (chunk 0),
/// then the stages' (host/VersusSetup.cs) straight 150 m pieces: the start piece (chunk 1, where the start flag is and
/// the riders start, 5 m in), the pieces laid up to the length, and the finish piece, whose start is the finish flag;
/// a rider speeds up at 8 m/s² to its pace and rides its lane (metres right of the middle).
/// Usage: dotnet run --project tools/GhostRecordings [folder] (default: src/Resources/GhostRecordings).
/// </summary>
public static class Program
{
	private const float PIECE = 150f;
	private const float LENGTH = 1050f;
	private const float ACCELERATION = 8f;
	private const float SAMPLE = 5f / 60f;
	private const float START = 5f;

	public static int Main(string[] args)
	{
		string root = args.Length > 0 ? args[0] : Path.Combine("src", "Resources", "GhostRecordings");
		if (Directory.Exists(root))
		{
			Directory.Delete(root, true);
		}
		// Stage 1: one slow rider; stage 2: two; stage 3: three, the fastest near the top speed (25 m/s).
		Write(root, "versus1", Ride(20f, 0f));
		Write(root, "versus2", Ride(21.5f, -1.5f), Ride(22.5f, 1.5f));
		Write(root, "versus3", Ride(23f, -2f), Ride(24f, 0f), Ride(24.8f, 2f));
		return 0;
	}

	private static GhostRecordedPosition[] Ride(float pace, float lane)
	{
		// The finish, from the start flag: the start piece and the pieces up to the length, then the finish piece begins.
		float finish = (float)Math.Ceiling(LENGTH / PIECE) * PIECE;
		List<GhostRecordedPosition> samples = new List<GhostRecordedPosition>();
		for (int i = 0; ; i++)
		{
			float t = i * SAMPLE;
			float speedUp = pace / ACCELERATION;
			float distance = START + (t < speedUp ? 0.5f * ACCELERATION * t * t : 0.5f * pace * speedUp + pace * (t - speedUp));
			bool end = distance >= finish;
			if (end)
			{
				// The sample at the line itself, at the moment it is crossed.
				distance = finish;
				t = (finish - START - 0.5f * pace * speedUp) / pace + speedUp;
			}
			GhostRecordedPosition sample = new GhostRecordedPosition();
			sample.time = t;
			sample.chunkNumber = 1 + (int)(distance / PIECE);
			sample.trackDistanceNormalized = (distance - (sample.chunkNumber - 1) * PIECE) / PIECE;
			sample.trackPositionOffset = new Vector3(lane, 0f, 0f);
			sample.localRotation = Quaternion.identity;
			sample.animationFlags = GhostRecorderAnimationFlags.OnFloor | (end ? GhostRecorderAnimationFlags.EndRaceHit : 0);
			samples.Add(sample);
			if (end)
			{
				return samples.ToArray();
			}
		}
	}

	private static void Write(string root, string stage, params GhostRecordedPosition[][] riders)
	{
		string dir = Path.Combine(root, stage);
		Directory.CreateDirectory(dir);
		for (int i = 0; i < riders.Length; i++)
		{
			File.WriteAllBytes(Path.Combine(dir, "Ghost" + (i + 1) + ".bytes"), GhostRecorderSerializer.Serialize(riders[i]));
		}
	}
}
