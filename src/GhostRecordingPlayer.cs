/*
 * Replays a recorded ghost path on an avatar by interpolating between timed samples. FollowPath
 * installs the samples and a start position and places the avatar at once. Each FixedUpdate then
 * advances the playback clock, scaled by playingSpeedMultiplier, unless the race is paused or the
 * avatar's state is VERSUS_FINISHED. Each update finds the two samples around the clock and
 * rebuilds their world poses from chunk-relative data on the current track path. It then blends
 * position, rotation and animation data and sets the transform, physics velocity and travelled
 * distance, hiding the avatar while either sample's chunk cannot be found.
 */
using UnityEngine;

public class GhostRecordingPlayer : MonoBehaviour
{		
	private const float START_POSITION_INTERPOLATION_TIME = 2.0F;
	
	[HideInInspector]
	public Transform trans;
	[HideInInspector]
	public AvatarPhysics physics;
	[HideInInspector]
	public Avatar avatar;
	
	public GhostRecordedPosition currentRecordedPosition;
	public Vector3 currentPosition;
	public Quaternion currentRotation;
	public float currentSpeed;
	/// <summary>
	/// Scales how fast playingTime advances; FollowPath resets it to 1.
	/// </summary>
	public float playingSpeedMultiplier = 1.0F;
	
	[HideInInspector]
	public float travelledDistanceAbsolute;
	
	private Vector3 fromPosition;
	private Quaternion fromRotation;
	private GhostRecordedPosition fromRec;
	private Vector3 toPosition;
	private Quaternion toRotation;
	private GhostRecordedPosition toRec;
	private GhostRecordedPosition[] positions;
	private float startPlayingTime;
	/// <summary>
	/// Index of the earlier of the two interpolated samples; it only moves forward until FollowPath
	/// resets it.
	/// </summary>
	private int playingOffset;
	private float playingTime;
	private bool following;
	private Vector3 startPosition;
	
	public void FollowPath(GhostRecordedPosition[] positions, Vector3 startPosition)
	{
		this.positions = positions;
		this.startPosition = startPosition;
		playingOffset = 0;
		playingTime = 0.0F;

		playingSpeedMultiplier = 1.0F;
		currentSpeed = 0.0F;

		following = true;
		
		// Runs at once so the avatar is posed from the first samples before any physics step.
		UpdatePosition();
		avatar.UpdateShadow();
	}
	
	public void FixedUpdate()
	{		
		if (following && !GameLogic.RaceTimePaused && avatar.avatarStateMachine.GetCurrentState() != ActionCode.VERSUS_FINISHED )
		{
			// Inside FixedUpdate, Unity's Time.deltaTime is the fixed step, so at multiplier 1 the
			// clock advances at the same rate as the recorder's FixedUpdate timestamps.
			playingTime += Time.deltaTime * playingSpeedMultiplier;			
			UpdatePosition();
		}
	}
	
	private void UpdatePosition()
	{
		if (MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath == null)
		{
			return;
		}
		
		// Find the current two keyframes to interpolate between
		while (playingOffset + 2 < positions.Length && playingTime >= positions[playingOffset + 1].time)
		{
			// Stops at Length - 2 so playingOffset + 1 stays a valid index; once the clock passes
			// the last sample, t grows beyond 1.
			playingOffset++;
		}
		
		// Needs at least two samples, and equal sample times are skipped to avoid dividing by
		// zero.
		if (playingOffset + 1 < positions.Length)
		{
			GhostRecordedPosition from = positions[playingOffset];
			GhostRecordedPosition to = positions[playingOffset + 1];
			if (to.time > from.time)
			{
				// For example, samples at 1.0 s and 1.1 s with playingTime 1.05 give t = 0.5.
				float t = (playingTime - from.time) / (to.time - from.time);
				UpdatePosition(from, to, t);
			}
		}
	}
	
	private void UpdatePosition(GhostRecordedPosition fromRec, GhostRecordedPosition toRec, float t)
	{		
		this.fromRec = fromRec;
		this.toRec = toRec;
		
		bool visible = GetGlobalPositionAndRotation(fromRec, out fromPosition, out fromRotation)
							&& GetGlobalPositionAndRotation(toRec, out toPosition, out toRotation);
			
		if (visible)
		{
			// A dead avatar is not reactivated here.
			if (avatar.Alive)
			{
				avatar.avatarGameObject.SetActive(true);
			}
			
			InterpolateCurrent(t);
			
			if (playingTime < START_POSITION_INTERPOLATION_TIME)
			{
				// For the first 2 s, x and y blend from startPosition toward the replayed position
				// with weight playingTime / 2, for example 0.25 at 0.5 s. z follows the recording
				// at once.
				trans.position = new Vector3(Mathf.Lerp(startPosition.x, currentPosition.x, 1.0F - (START_POSITION_INTERPOLATION_TIME - playingTime) / START_POSITION_INTERPOLATION_TIME),
																		Mathf.Lerp(startPosition.y, currentPosition.y, 1.0F - (START_POSITION_INTERPOLATION_TIME - playingTime) / START_POSITION_INTERPOLATION_TIME),
																		currentPosition.z); 
			}
			else	
			{
				trans.position = currentPosition;
			}			
			trans.rotation = currentRotation;
			physics.UpdateLastChunkBelowInfo();			
		}
		else
		{
			// Hidden while either sample lies in a chunk the current path cannot return; the track
			// distance below is still updated.
			avatar.avatarGameObject.SetActive(false);
		}
		
		float fromTrackDistance = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetTrackDistanceUpToChunk(fromRec.chunkNumber, fromRec.trackDistanceNormalized);
		float toTrackDistance = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetTrackDistanceUpToChunk(toRec.chunkNumber, toRec.trackDistanceNormalized);		
		// A negative distance from either lookup leaves the previous value. Mathf.Lerp clamps t,
		// so past the last sample the distance holds at the later sample.
		if (fromTrackDistance >= 0 && toTrackDistance >= 0)
		{
	 		travelledDistanceAbsolute = Mathf.Lerp(fromTrackDistance, toTrackDistance, t);
		}
	}
	
	private void InterpolateCurrent(float t)
	{
		// Vector3.Lerp and Quaternion.Lerp clamp t to [0, 1], so past the last sample the pose
		// holds at the final sample.
		currentPosition = Vector3.Lerp(fromPosition, toPosition, t);
		currentRotation = Quaternion.Lerp(fromRotation, toRotation, t);		
		currentRecordedPosition = fromRec;
		// Apply animation flags of the 'to' state once the interpolation has reached it
		if (t < 1.0F)
		{
			currentRecordedPosition.animationFlags = fromRec.animationFlags;	
		}
		else
		{
			currentRecordedPosition.animationFlags = toRec.animationFlags;	
		}
		currentRecordedPosition.animationTrackRotation = Mathf.Lerp(fromRec.animationTrackRotation, toRec.animationTrackRotation, t);
		
		if (toRec.time > fromRec.time)
		{
			Vector3 deltaPos = toPosition - fromPosition;
			float deltaPosM = deltaPos.magnitude;			
			// Speed is constant over each sample interval. For example, samples 0.5 units and 0.1
			// s apart give 5 units per second.
			currentSpeed = deltaPosM / (toRec.time - fromRec.time);
			// Two samples at the same position give a zero velocity here.
			physics.velocity = deltaPos / (toRec.time - fromRec.time);
		}		
	}
	
	private bool GetGlobalPositionAndRotation(GhostRecordedPosition pos, out Vector3 globalPosition, out Quaternion globalRotation)
	{
		TrackChunkBehavior currentChunkBehavior = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetChunkBehavior(pos.chunkNumber);
		if (currentChunkBehavior != null)
		{
			// Reverses the recorder's encoding. The normalized distance times the chunk length
			// locates the waypoint, and that waypoint's chunk-local position plus the stored
			// offset is transformed back to world space.
			TrackChunkHitInfo localHitInfo = currentChunkBehavior.chunk.CalculateHitInfo(pos.trackDistanceNormalized * currentChunkBehavior.chunk.Length());
			Vector3 localPosition = pos.trackPositionOffset + currentChunkBehavior.chunk.TransformGlobalPositionToLocal(localHitInfo.waypoint.position);
			globalPosition = currentChunkBehavior.chunk.TransformLocalPositionToGlobal(localPosition);
			globalRotation = currentChunkBehavior.chunk.TransformLocalRotationToGlobal(pos.localRotation);			
			return true;
		}
		// Neutral outputs on failure; callers must check the return value.
		globalPosition = Vector3.zero;
		globalRotation = Quaternion.identity;
		return false;
	}

}
