using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes the segment library the generators load from Resources "Segments/<group>/<subgroup>": each segment is built
/// from the game's own classes (SegmentSequence, TrackChunk, TrackWaypoint, the mesh generators, the item references)
/// and written with DataSerializer, as SegmentsLoader reads it back. Usage: dotnet run --project tools/SegmentLibrary [folder]
/// (default: src/Resources/Segments).
/// </summary>
public static class Program
{
	private const float PIECE = 25f;

	private static string root;

	public static int Main(string[] args)
	{
		root = args.Length > 0 ? args[0] : Path.Combine("src", "Resources", "Segments");
		if (Directory.Exists(root))
		{
			Directory.Delete(root, true);
		}

		string[] tiers = { SegmentsLoader.GROUP_EASY, SegmentsLoader.GROUP_NORMAL, SegmentsLoader.GROUP_HARD, SegmentsLoader.GROUP_NIGHTMARE, SegmentsLoader.GROUP_REST };
		for (int tier = 0; tier < tiers.Length; tier++)
		{
			// Rest is as gentle as Easy; the others turn and drop more with each tier.
			int level = tier == 4 ? 0 : tier;
			float turn = 20f + 15f * level;
			float drop = 8f + 6f * level;
			WriteFlavor(tiers[tier], SegmentsLoader.SUBGROUP_FROZEN_LANE, "Flat", SidewallMeshGeneratorType.Hill, turn, drop, level);
			WriteFlavor(tiers[tier], SegmentsLoader.SUBGROUP_ICY_CAVES, "Cave", SidewallMeshGeneratorType.Cave, turn, drop, level);
			WriteFlavor(tiers[tier], SegmentsLoader.SUBGROUP_DANGER_CLIFFS, "Cliff", SidewallMeshGeneratorType.Empty, turn, drop, level);
		}

		// The portal's bonus track.
		Write(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_START, "TreasureStart",
			Sequence(false, new[] { Chunk(Shape(S(100f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("skully", 0, 0.3f, 0.8f, 0f)));
		Write(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_MIDDLE, "TreasureMiddle",
			Sequence(false, new[] { Chunk(Shape(S(50f, 0f, 0f), S(50f, 0f, 10f), S(50f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("treasure", 0, 0.2f, 0.8f, 0f)));
		Write(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_CURVE, "TreasureCurve",
			Sequence(true, new[] { Chunk(Shape(S(25f, 0f, 0f), S(100f, 45f, 0f), S(25f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("treasure", 0, 0.3f, 0.7f, -4f)));
		Write(SegmentsLoader.GROUP_TREASURE, SegmentsLoader.SUBGROUP_END, "TreasureEnd",
			Sequence(false, new[] { Chunk(Shape(S(100f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, new[] { Item("portal", 0, 0.7f, 0f) }));

		// The tutorial's steps, in name order, each ending at a door that opens the next; and the introduction.
		for (int step = 1; step <= 4; step++)
		{
			List<SegmentItemReference> items = new List<SegmentItemReference>(Line("skully", 0, 0.3f, 0.6f, 0f));
			items.Add(Item("tutorialdoor", 0, 0.95f, 0f));
			Write(SegmentsLoader.GROUP_TUTORIAL, null, "TutorialStep" + step,
				Sequence(false, new[] { Chunk(Shape(S(50f, 0f, 0f), S(100f, (step % 2 == 0 ? 20f : -20f), 10f), S(50f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, items.ToArray()));
		}
		Write(SegmentsLoader.GROUP_INTRO, null, "Introduction",
			Sequence(false, new[] { Chunk(Shape(S(200f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, new SegmentItemReference[0]));

		// The versus track's pieces, named as VersusTrackData.chunksIds names them.
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusStart", Sequence(false, new[] { Chunk(Shape(S(150f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, new SegmentItemReference[0]));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusEnd", Sequence(false, new[] { Chunk(Shape(S(150f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, new SegmentItemReference[0]));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusCurve1", Sequence(true, new[] { Chunk(Shape(S(25f, 0f, 0f), S(100f, 40f, 5f), S(25f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("skully", 0, 0.3f, 0.7f, 0f)));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusCurve2", Sequence(true, new[] { Chunk(Shape(S(25f, 0f, 0f), S(75f, -30f, 5f), S(75f, 30f, 5f), S(25f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("skully", 0, 0.2f, 0.5f, 3f)));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusSlope1", Sequence(false, new[] { Chunk(Shape(S(50f, 0f, 0f), S(100f, 0f, 25f), S(50f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("skully", 0, 0.4f, 0.7f, 0f)));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusSlope2", Sequence(false, new[] { Chunk(Shape(S(50f, 0f, 0f), S(100f, 0f, 40f), S(50f, 0f, 0f)), SidewallMeshGeneratorType.Cave) }, Line("skully", 0, 0.4f, 0.7f, -3f)));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusStraight1", Sequence(false, new[] { Chunk(Shape(S(150f, 0f, 0f)), SidewallMeshGeneratorType.Hill) }, Line("skully", 0, 0.2f, 0.8f, 0f)));
		Write(SegmentsLoader.GROUP_VERSUS_TRACK, null, "VersusStraight2", Sequence(false, new[] { Chunk(Shape(S(150f, 0f, 10f)), SidewallMeshGeneratorType.Empty) }, Line("skully", 0, 0.2f, 0.8f, 4f)));
		return 0;
	}

	/// <summary>
	/// Two segments of a tier and flavour: a curve and a slope, each of two chunks, with two sets of items to
	/// choose from.
	/// </summary>
	private static void WriteFlavor(string group, string subgroup, string name, SidewallMeshGeneratorType sidewall, float turn, float drop, int level)
	{
		TrackChunk curve1 = Chunk(Shape(S(25f, 0f, 0f), S(75f, turn, drop), S(25f, 0f, 0f)), sidewall);
		TrackChunk curve2 = Chunk(Shape(S(25f, 0f, 0f), S(75f, -turn * 0.5f, drop), S(25f, 0f, 0f)), sidewall);
		TrackChunk slope1 = Chunk(Shape(S(50f, 0f, 0f), S(100f, 0f, drop * 2f), S(25f, 0f, 0f)), sidewall);
		TrackChunk slope2 = Chunk(Shape(S(25f, 0f, 0f), S(75f, turn * 0.5f, drop), S(25f, 0f, 0f)), sidewall);
		if (level >= 2 && sidewall == SidewallMeshGeneratorType.Hill)
		{
			// Harder frozen lanes cross water.
			slope2.trackMeshGenerator = TrackMeshGeneratorFactory.Instance.GetGenerator(TrackMeshGeneratorType.Water);
			slope2.trackType = TrackMaterialType.Water;
		}
		if (level >= 3 && sidewall == SidewallMeshGeneratorType.Cave)
		{
			curve2.extraSidewallMeshGenerator = ExtraSidewallMeshGeneratorFactory.GetGenerator(ExtraSidewallMeshGeneratorType.BigCave);
		}

		List<SegmentItemReference> set1 = new List<SegmentItemReference>(Line("skully", 0, 0.2f, 0.6f, 0f));
		set1.AddRange(Line("skully", 1, 0.3f, 0.7f, 4f));
		List<SegmentItemReference> set2 = new List<SegmentItemReference>(Line("skully", 0, 0.4f, 0.8f, -4f));
		if (level >= 1)
		{
			set2.Add(Item("buck", 1, 0.5f, 0f));
		}
		if (sidewall == SidewallMeshGeneratorType.Hill)
		{
			// Out in the open, trees near the edges (the host's "tree", which shakes when ridden into).
			set1.Add(Item("tree", 0, 0.5f, -12f));
			set2.Add(Item("tree", 1, 0.3f, 12f));
		}
		if (level >= 2)
		{
			// From Hard on, a jaw trap (the host's "trapjaw") beside the coins.
			set1.Add(Item("trapjaw", 1, 0.8f, -4f));
		}
		if (level == 1 && sidewall == SidewallMeshGeneratorType.Hill)
		{
			// A portal to the bonus track, and further on the place the portal brings the player back to.
			set2.Add(Item("portal", 0, 0.9f, 0f));
			set2.Add(Item("portalexit", 1, 0.5f, 0f));
		}

		Write(group, subgroup, name + "Curve", Sequence(true, new[] { curve1, curve2 }, set1.ToArray(), set2.ToArray()));
		Write(group, subgroup, name + "Slope", Sequence(true, new[] { slope1, slope2 }, set2.ToArray(), set1.ToArray()));
	}

	private struct Step
	{
		public float length;
		public float turn;
		public float drop;
	}

	private static Step S(float length, float turn, float drop)
	{
		return new Step { length = length, turn = turn, drop = drop };
	}

	/// <summary>
	/// Waypoints every 25 m along the steps, each turning (degrees, right is positive) and dropping evenly over its
	/// length. Each waypoint faces along the track, pitched down as the track falls there.
	/// </summary>
	private static TrackWaypoint[] Shape(params Step[] steps)
	{
		List<Vector3> points = new List<Vector3> { Vector3.zero };
		List<float> yaws = new List<float> { 0f };
		Vector3 position = Vector3.zero;
		float yaw = 0f;
		foreach (Step step in steps)
		{
			int pieces = Mathf.CeilToInt(step.length / PIECE);
			for (int i = 0; i < pieces; i++)
			{
				float turn = step.turn / pieces;
				position += Quaternion.Euler(0f, yaw + turn * 0.5f, 0f) * Vector3.forward * (step.length / pieces);
				position.y -= step.drop / pieces;
				yaw += turn;
				points.Add(position);
				yaws.Add(yaw);
			}
		}

		TrackWaypoint[] waypoints = new TrackWaypoint[points.Count];
		for (int i = 0; i < points.Count; i++)
		{
			Vector3 from = points[Mathf.Max(i - 1, 0)];
			Vector3 to = points[Mathf.Min(i + 1, points.Count - 1)];
			Vector3 flat = to - from;
			flat.y = 0f;
			float pitch = Mathf.Atan2(from.y - to.y, flat.magnitude) * Mathf.Rad2Deg;
			waypoints[i].position = points[i];
			waypoints[i].rotation = Quaternion.Euler(pitch, yaws[i], 0f);
			waypoints[i].halfWidth = 17f;
			waypoints[i].height = 17f;
			waypoints[i].leftSegment = new Vector2(-5f, -2f);
			waypoints[i].rightSegment = new Vector2(5f, -2f);
			waypoints[i].trackColor = new Color32(255, 255, 255, 255);
			waypoints[i].sidewallColor = new Color32(230, 235, 245, 255);
		}
		return waypoints;
	}

	private static TrackChunk Chunk(TrackWaypoint[] waypoints, SidewallMeshGeneratorType sidewall)
	{
		TrackChunk chunk = new TrackChunk();
		chunk.waypoints = waypoints;
		chunk.startPosition.position = waypoints[0].position + new Vector3(0f, 0f, 5f);
		chunk.waypointInterpolatorType = WaypointInterpolatorType.CubicHermitSpline;
		chunk.trackMeshGenerator = TrackMeshGeneratorFactory.Instance.GetGenerator(TrackMeshGeneratorType.Default);
		chunk.sidewallMeshGenerator = SidewallMeshGeneratorFactory.GetGenerator(sidewall);
		chunk.trackType = TrackMaterialType.Snow;
		chunk.rotation = Quaternion.identity;
		if (sidewall == SidewallMeshGeneratorType.Cave)
		{
			chunk.waypointModifier = WaypointModifierFactory.Instance.GetGenerator(WaypointModifierType.CaveLighting);
			for (int i = 0; i < waypoints.Length; i++)
			{
				waypoints[i].sidewallColor = new Color32(150, 170, 200, 255);
			}
		}
		return chunk;
	}

	private static SegmentSequence Sequence(bool flippable, TrackChunk[] chunks, params SegmentItemReference[][] itemsSets)
	{
		SegmentSequence segment = new SegmentSequence();
		segment.chunks = chunks;
		segment.flippable = flippable;
		segment.allowRemoveTraps = true;
		segment.universalItemSet = new SegmentItemsSet();
		segment.universalItemSet.items = new SegmentItemReference[0];
		segment.itemsSets = new SegmentItemsSet[itemsSets.Length];
		for (int i = 0; i < itemsSets.Length; i++)
		{
			segment.itemsSets[i] = new SegmentItemsSet();
			segment.itemsSets[i].items = itemsSets[i];
		}
		return segment;
	}

	/// <summary>
	/// An item on a chunk of the segment: at a normalized distance along it, x units to the side, a metre above
	/// the track's middle (which lies 2 under the waypoints).
	/// </summary>
	private static SegmentItemReference Item(string itemId, int chunkNumber, float at, float x)
	{
		SegmentItemReference item = new SegmentItemReference();
		item.itemId = itemId;
		item.chunkNumber = chunkNumber;
		item.trackDistance = at;
		item.positionOffset = new Vector3(x, -1f, 0f);
		return item;
	}

	private static SegmentItemReference[] Line(string itemId, int chunkNumber, float from, float to, float x)
	{
		SegmentItemReference[] items = new SegmentItemReference[6];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = Item(itemId, chunkNumber, Mathf.Lerp(from, to, (float)i / (items.Length - 1)), x);
		}
		return items;
	}

	private static void Write(string group, string subgroup, string name, SegmentSequence segment)
	{
		string folder = string.IsNullOrEmpty(subgroup) ? Path.Combine(root, group) : Path.Combine(root, group, subgroup);
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, name + ".bytes"), DataSerializer.Serialize(segment, SegmentFactory.Instance));
	}
}
