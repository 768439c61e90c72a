/*
 * Records the player avatar's run one physics step at a time, as GhostRecordedPosition samples a
 * ghost can later replay. Recording is switched on only in the multiplayer send and reply modes.
 * Each FixedUpdate while the race clock runs lazily caches the player avatar and then samples it.
 * A sample stores the time since the first sample, the chunk under the player, the normalized
 * waypoint distance, the offset from that waypoint and the rotation in chunk-local space, plus
 * animation flags taken from the current action and animator. Sampling stops after a death or
 * end-of-race hit until Reset clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostRecorder : MonoBehaviorSingleton<GhostRecorder>
{	
	// Don't record every (consecutive) frame for the same animation state
	private const int MAX_SKIPPED_FRAMES = 4;
	
	/// <summary>
	/// Returns the internal list itself, which Reset clears in place.
	/// </summary>
	public List<GhostRecordedPosition> RecordedPositions
	{
		get
		{
			return recordingPositions;
		}
	}
	
	private PlayerAvatar player;
	private bool recording;
	private float startRecordingTime;
	/// <summary>
	/// Pre-sized to 4096 entries to cut reallocation as samples accumulate.
	/// </summary>
	private List<GhostRecordedPosition> recordingPositions = new List<GhostRecordedPosition>(4096);
	/// <summary>
	/// Steps skipped since the last stored sample.
	/// </summary>
	private int skippedFrames;
	private bool stopRecording;
	private string recordToFileName;
	private string errorString;
	
	/// <summary>
	/// Only this method sets recording, and Reset leaves it unchanged.
	/// </summary>
	protected override void Initialize()
	{
		if (GameModeManager.GetMode() == GameMode.VersusMultiplayerSendMatch
			|| GameModeManager.GetMode() == GameMode.VersusMultiplayerReplyMatch)
		{
			recording = true;			
		}	
	}

	public void FixedUpdate()
	{		
		if (Application.isPlaying && recording && !GameLogic.RaceTimePaused)
		{
			Init();
			RecordPosition();
		}
	}
	
	private void RecordPosition()
	{
		// Steps with no chunk below the player produce no sample at all, leaving a gap in time
		// between stored samples.
		if (player.physics.lastChunkBelowHitInfo.chunk != null && !stopRecording)
		{
			GhostRecordedPosition rec = new GhostRecordedPosition();
			
			if (recordingPositions.Count == 0)
			{
				// The clock starts at the first stored sample, so times begin at 0 after every
				// Reset.
				startRecordingTime = Time.time;
			}
			rec.time = Time.time - startRecordingTime; 

			rec.chunkNumber = player.physics.lastChunkBelowHitInfo.chunk.id;
			Vector3 localAvatarPosition = player.physics.lastChunkBelowHitInfo.chunk.TransformGlobalPositionToLocal(player.trans.position);
			rec.trackDistanceNormalized = player.physics.lastChunkBelowHitInfo.waypoint.trackDistanceNormalized;
			// Both points are converted into the chunk's local space before subtracting. This
			// matches how GhostRecordingPlayer adds the offset back to the waypoint in the same
			// chunk's local space.
			rec.trackPositionOffset = localAvatarPosition - player.physics.lastChunkBelowHitInfo.chunk.TransformGlobalPositionToLocal(player.physics.lastChunkBelowHitInfo.waypoint.position); 
			rec.localRotation = player.physics.lastChunkBelowHitInfo.chunk.TransformGlobalRotationToLocal(player.transform.rotation);
			
			ActionCode currentAction = (ActionCode) player.avatarStateMachine.GetCurrentState();
			Animator animator = ((PlayerAvatarAnimation)player.avatarAnimation).avatarAnimator;
			if (player.Alive)
			{
				if (currentAction == ActionCode.SPRINTING)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.Sprinting;					
				}
				if (currentAction == ActionCode.JUMPING || currentAction == ActionCode.SNOWMOBILE_JUMPING)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.Jumping;
				}
				if (currentAction == ActionCode.DOUBLE_JUMPING || currentAction == ActionCode.SNOWMOBILE_DOUBLE_JUMPING)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.DoubleJumping;
				}
				if (currentAction == ActionCode.STOMPING)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.Stomping;					
				}
				if (currentAction == ActionCode.BRAKING || currentAction == ActionCode.SNOWMOBILE_BRAKING)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.Braking;					
				}
				if (player.physics.IsOnFloor())
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.OnFloor;										
				}
				if (currentAction == ActionCode.HIT_WALL)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.HitWall;
				}
				if (currentAction == ActionCode.USING_JETPACK)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.UsingJetpack;
				}
				if (animator.GetBool("hitsomething"))
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.HitSomething;
				}
				if (animator.GetBool("trip"))
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.HitTrip;
				}
				if (animator.GetBool("recovering"))
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.HitRecovering;
				}
				// The end-race hit still records this sample, then blocks all later ones.
				if (player.flags.versusEndHit)
				{
					rec.animationFlags |= GhostRecorderAnimationFlags.EndRaceHit;
					stopRecording = true;
				}
			}
			else
			{
				// Assignment rather than OR, so a dead sample carries only the Dead flag.
				rec.animationFlags = GhostRecorderAnimationFlags.Dead;
				stopRecording = true;
			}			
			
			rec.animationTrackRotation = animator.GetFloat("trackRotation");
			rec.animationBrakingDirection = player.flags.brakingDirection;

			// Optimization: 
			// * If this is the first pos
			// * or more than n frames passed since last add
			// * or the animation flags changed
			// save this frame
			// This should be pretty safe for the replaying ghost, especially when considering 
			// the frame interpolation done on playback
			if (recordingPositions.Count == 0 || skippedFrames >= MAX_SKIPPED_FRAMES || recordingPositions[recordingPositions.Count - 1].animationFlags != rec.animationFlags)
			{
				skippedFrames = 0;
				recordingPositions.Add(rec);				
			}
			else
			{
				skippedFrames++;
			}
		}
	}	
	
	private void Init()
	{
		if (player == null)
		{
			player = CharHelper.GetAvatar();
		}
	}

	public void Reset()
	{
		// skippedFrames and startRecordingTime need no reset, because an empty list forces the
		// next sample to be stored and restarts the clock.
		stopRecording = false;
		recordingPositions.Clear();
	}
}
