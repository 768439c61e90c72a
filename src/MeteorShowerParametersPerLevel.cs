using System;

/// <summary>
/// How a meteor shower of one level throws its meteors: how often, how far ahead of the player,
/// how often on the track, how big, and what they leave behind.
/// </summary>
[Serializable]
public class MeteorShowerParametersPerLevel
{
	public float minTimeBetweenMeteors = 1f;
	public float maxTimeBetweenMeteors = 3f;
	public float meteorAheadDistanceMin = 100f;
	public float meteorAheadDistanceMax = 200f;
	/// <summary>
	/// Share of the meteors that land on the track.
	/// </summary>
	public float accuracy = 0.5f;
	public float minMeteorScale = 1f;
	public float maxMeteorScale = 2f;
	public bool createMeteorItem;
	public bool meteorItemExplodesWhenPlayerNear;
}
