using UnityEngine;

/// <summary>
/// One sample of a ghost recording: the time since the recording started, the chunk under the
/// avatar and the avatar's pose relative to that chunk's waypoint, and what it was doing.
/// </summary>
[System.Serializable]
public struct GhostRecordedPosition
{
	public float time;
	public int chunkNumber;
	public float trackDistanceNormalized;
	public Vector3 trackPositionOffset;
	public Quaternion localRotation;
	public GhostRecorderAnimationFlags animationFlags;
	public float animationTrackRotation;
	public float animationBrakingDirection;
}
