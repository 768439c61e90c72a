/*
 * Drives a follow camera for the player avatar. UpdateCameraPosition is the per-frame entry point:
 * it first refreshes the speed multiplier, follow offset and dolly zoom, then picks one
 * positioning routine from the avatar's current action code. Most routines build a target position
 * and rotation and pass them to UpdateCameraSmooth, which limits how fast the camera moves, damps
 * its height, stores the untilted rotation and then adds accelerometer roll. The dying camera
 * moves and aims itself directly instead. Track geometry under the player sets the heading and
 * floor pitch and pushes the camera away from tunnel walls and ceilings, and Reset puts the camera
 * behind the player and clears the smoothing state.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof (CameraDollyZoomFx))]
public class CameraFollowPlayer : MonoBehaviorSingleton<CameraFollowPlayer>
{

	public AnimationCurve parabolicRespawnCurve;
	
	/// <summary>
	/// Offset from the player, rotated by the camera heading before use; it changes at runtime,
	/// moved each frame toward the sprint or default target.
	/// </summary>
	public Vector3 FollowDelta = new Vector3(0.0f, 3.0f, -8.4f);
	public Vector3 FollowDeltaSprinting = new Vector3(1.5f, 2.5f, -5.0f);
	public float FollowDeltaChangeSpeed = 3.0f;
	public float StompCameraRotation = 30.0f;
	public float WarpAcceleratorDollyZoomDistanceMultiplier = 0.35f;
	public float WarpAcceleratorDollyZoomSmoothTime = 0.5f;
	public float SprintDollyZoomDistanceMultiplier = 0.9f;
	public float SprintDollyZoomSmoothTime = 0.2f;
	private const float CLIPPING_FAR_DISTANCE = 500.0f;
	/// <summary>
	/// Wall zones measured from each side wall: past the smoothing start (9.3) the camera is left
	/// alone, and between the start and the stop line (2.0) its sideways distance is squeezed so
	/// the stop line maps onto the smoothing end (4.3).
	/// </summary>
	private const float MIN_WALL_DISTANCE = 2.0f;
	private const float DEATHCAM_MIN_VERTICAL_DISTANCE = 3.0f;
	private const float DEATHCAM_MAX_VERTICAL_DISTANCE = 15.0f;
	private const float MIN_WALL_SMOOTHING_END_DISTANCE = 4.3f;
	private const float MIN_WALL_SMOOTHING_START_DISTANCE = 9.3f;
	private const float MIN_CEILING_SMOOTHING_END_DISTANCE = 4.3f;
	private const float MIN_CEILING_SMOOTHING_START_DISTANCE = 9.3f;
	/// <summary>
	/// Smooth time for both the height damping and the accelerometer roll; the two delta limits
	/// below keep the camera between 2 units under and 0.5 units over its target height.
	/// </summary>
	private const float CAMERA_SMOOTH_VELOCITY_Y_TIME = 0.2f;
	private const float CAMERA_SMOOTH_MIN_DELTA_Y = -2.0f;
	private const float CAMERA_SMOOTH_MAX_DELTA_Y = 0.5f;
	private const float MAX_CAMERA_FLOOR_ROTATION_ANGLE = 30.0f;
	private const float VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET = 1.0f;
	
	/// <summary>
	/// Written every frame by CameraShakeEffects and added to the target position, or directly to
	/// the position for the dying camera.
	/// </summary>
	[HideInInspector]
	public Vector3 shakeOffset = Vector3.zero;
	
	public Material skyboxHighQuality;
	public Material skyboxLowQuality;
	
	/// <summary>
	/// Rotation and movement limits per second, both scaled by speedMultiplier; at 60 fps the
	/// default movement limit allows about 3.3 units per frame, or 33 during warp, respawn or
	/// safety spring.
	/// </summary>
	public float MaxCameraRotationSpeed = 90.0f;
	public float MaxCameraMovementSpeed = 200.0f;
	
	
	/// <summary>
	/// Distance looked behind and ahead along the path when averaging the camera heading.
	/// </summary>
	public float StrafeFloorCameraSmoothingDistance = 50.0f;
	private PlayerAvatar player;
	
	private Camera cam;
	private Transform camTransform;
	private CameraDollyZoomFx dollyZoomFx;
	
	/// <summary>
	/// Heading reused when no track chunk lies below the player, so the camera keeps its last
	/// direction over gaps.
	/// </summary>
	private Quaternion	lastChunkBelowRotation;
	
	
	private Vector3 defaultFollowDelta;
	
	private float speedMultiplier = 1.0f;
	
	private Vector3 playerPosition;
	private Vector3 lastPlayerPosition;
	
	private Vector3 smoothTargetPosition = Vector3.zero;
	private Vector3 smoothPositionVelocity = Vector3.zero; 
	
	/// <summary>
	/// Camera rotation before accelerometer roll; it is restored at the start of each non-death
	/// frame so the roll is not compounded.
	/// </summary>
	private Quaternion previousRotationNoTilting;
	private float tilting = 0;
	private float tiltVel;
	
	private Vector3 deathCamVerticalMovement = Vector3.zero;
	
	private float cameraSmoothVelocityY;
	
	/// <summary>
	/// Current sideways push away from tunnel walls, eased at 5 units per second.
	/// </summary>
	private float cameraTangentDistance;
	
	/// <summary>
	/// Last path-derived heading, used for rate limiting; Reset clears the flag so the next heading
	/// is taken as it is.
	/// </summary>
	private bool lastInterpolatedRotationFromForwardValid;	
	private Quaternion lastInterpolatedRotationFromForward;	
	
	/// <summary>
	/// Last camera probe against the track, kept in a field so OnDrawGizmos can show it.
	/// </summary>
	private TrackChunkHitInfo tempHitInfoCamera;
	
	private bool followingFallingFred;
	private Quaternion lastFollowingFallingFredRotation;
	
	protected override void Initialize()
	{
		this.cam = camera;
		this.camTransform = cam.transform;
		this.cam.farClipPlane = CLIPPING_FAR_DISTANCE;
		
		this.player = CharHelper.GetAvatar();
		this.lastChunkBelowRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		this.dollyZoomFx = GetComponent<CameraDollyZoomFx>();
		this.defaultFollowDelta = FollowDelta;
		this.previousRotationNoTilting = camTransform.rotation;
	
		
		// The skybox material is chosen once from the quality setting at initialization.
		if (QualityManager.GetQuality() == Quality.LOW)
		{
			GetComponent<Skybox>().material = skyboxLowQuality;
		}
		else
		{
			GetComponent<Skybox>().material = skyboxHighQuality;	
		}
	}
	

	public void UpdateCameraPosition()
	{
		// While paused nothing moves and lastPlayerPosition is not updated, so the first frame
		// after a pause compares against the position from before the pause.
		if (PauseManager.Pause)
		{
			return;
		}
		ActionCode actionCode = this.player.avatarStateMachine.GetCurrentState();
		
		// Death states are left out because the dying camera aims with LookAt every frame and
		// needs no untilted base.
		if (actionCode != ActionCode.DEAD && actionCode != ActionCode.DEAD_BY_ACID && 
			actionCode != ActionCode.DEAD_BY_LAVA && actionCode != ActionCode.DEAD_BY_FALL)
		{
			
			camTransform.rotation = previousRotationNoTilting;
		}
		
		playerPosition = player.trans.position;
		
		// These run before the state switch because the routines below read speedMultiplier and
		// FollowDelta; UpdateFollowDelta reads the dolly state before UpdateDollyZoom changes it,
		// so a dolly start or stop shows in the offset one frame later.
		UpdateSpeedMultiplier();
		UpdateFollowDelta();
		UpdateDollyZoom();
		
		switch(actionCode)
		{
		case ActionCode.DEAD:
		case ActionCode.DEAD_BY_FALL:
		case ActionCode.DEAD_BY_LAVA:
		case ActionCode.DEAD_BY_ACID:
			UpdatePlayerDying();
			break;
		case ActionCode.SAFETY_SPRING:
			UpdateSafetySpring();
			break;
		case ActionCode.RESPAWNING:
			UpdateRespawn();
			break;
		case ActionCode.STOMPING:
			UpdateStomp();
			break;	
		case ActionCode.MOB_FINISHED:
		case ActionCode.VERSUS_FINISHED:
			UpdateEventFinished();
			break;
		case ActionCode.WAITING_VERSUS_START:
			UpdateWaitingVersusStart();
			break;
		default:
			// In the default states the camera updates only when the player has moved since the
			// last frame; a player standing still leaves both the camera and its roll untouched.
			if (lastPlayerPosition != playerPosition)
			{
				UpdateFollowPlayer();
			}
			break;
		}
		
		// Stored for the standstill check above and for the movement vector in UpdateStomp.
		lastPlayerPosition = playerPosition;
	}
	
	
	
	/// <summary>
	/// Moves the camera toward a target pose under the speed limits, then adds roll;
	/// extraRotationMultiplier lets a state routine turn 2 or 3 times faster without moving faster.
	/// </summary>
	private void UpdateCameraSmooth(Vector3 newPosition, Quaternion newRotation, float extraRotationMultiplier = 1.0f)
	{
		Vector3 oldPosition = camTransform.position;
		var yVal = oldPosition.y;
		// Movement is capped at MaxCameraMovementSpeed * speedMultiplier * deltaTime along a
		// straight line, and x and z are taken from this result unchanged.
		newPosition = Vector3.MoveTowards(camTransform.position, newPosition,
			MaxCameraMovementSpeed * speedMultiplier * Time.deltaTime);
		
		Vector2 hVector = new Vector2(newPosition.x, newPosition.z);
			
		float newyVal = newPosition.y;
		// Height is damped from the old height, then clamped to [target - 2, target + 0.5]; with a
		// target of 10 and an old height of 14, any damped value above 10.5 is cut to 10.5, so the
		// camera follows drops closely but may trail a climb by up to 2 units.
		newyVal = Mathf.Clamp(
			MathUtils.SmoothDamp(yVal, newyVal, 
			ref cameraSmoothVelocityY, CAMERA_SMOOTH_VELOCITY_Y_TIME), 
			newyVal + CAMERA_SMOOTH_MIN_DELTA_Y, newyVal + CAMERA_SMOOTH_MAX_DELTA_Y);
		
		
		camTransform.position = new Vector3(hVector.x, newyVal, hVector.y);
		camTransform.rotation = MathUtils.RotateTowards(camTransform.rotation, newRotation,
			MaxCameraRotationSpeed * speedMultiplier * Time.deltaTime * extraRotationMultiplier);
		
		// Saved before the roll is applied; UpdateCameraPosition restores it on the next frame,
		// which keeps the roll from building up.
		this.previousRotationNoTilting = camTransform.rotation;
		
		// No roll is added where IsTegra4 returns true.
		if (!QualityManager.IsTegra4())
		{
			// The sideways accelerometer reading is damped and applied as roll about the camera's
			// own z axis, at 15 degrees per unit of reading.
			float newTilting = Input.acceleration.x;
			tilting = MathUtils.SmoothDamp(tilting, newTilting, ref tiltVel, CAMERA_SMOOTH_VELOCITY_Y_TIME);
			camTransform.localRotation *= Quaternion.Euler(0, 0, -tilting * DEATHCAM_MAX_VERTICAL_DISTANCE);
		}
	}
	
	/// <summary>
	/// Picks the sprint offset, or the default one whose depth follows the dolly zoom distance
	/// while that effect is active or stopping, and then moves FollowDelta toward it.
	/// </summary>
	private void UpdateFollowDelta()
	{
		Vector3 finalFollowDelta;
		switch (player.avatarStateMachine.GetCurrentState())
		{
		case ActionCode.SPRINTING:
			finalFollowDelta = FollowDeltaSprinting;
			break;
		default:
			finalFollowDelta.x = defaultFollowDelta.x;
			finalFollowDelta.y = defaultFollowDelta.y;
			
			if (dollyZoomFx.FxActive || dollyZoomFx.FxStopping)
			{
				finalFollowDelta.z = this.dollyZoomFx.DzDistance;
			}
			else
			{
				finalFollowDelta.z = defaultFollowDelta.z;	
			}
			break;
		}
		
		
		// MoveTowards caps the change at FollowDeltaChangeSpeed units per second over all three
		// axes together; going from the default (0, 3, -8.4) to the sprint offset (1.5, 2.5, -5)
		// is 3.75 units, about 1.25 seconds at the default speed.
		FollowDelta = Vector3.MoveTowards(FollowDelta, finalFollowDelta, Time.deltaTime * FollowDeltaChangeSpeed);
	}
	
	/// <summary>
	/// Limits ten times higher during warp, respawn and safety spring let the camera catch up with
	/// large jumps; UpdateWaitingVersusStart may overwrite the value later in the same frame.
	/// </summary>
	private void UpdateSpeedMultiplier()
	{
		switch (player.avatarStateMachine.GetCurrentState())
		{
		case ActionCode.WARP:
			speedMultiplier = 10.0f;
			break;
		case ActionCode.RESPAWNING:		
		case ActionCode.SAFETY_SPRING:
			speedMultiplier = 10.0f;
			break;
		default:
			speedMultiplier = 1.0f;
			break;
		}
	}
	
	/// <summary>
	/// Dying camera: it trails the dead transform, rises along the last floor normal and aims at
	/// the body without going through UpdateCameraSmooth.
	/// </summary>
	private void UpdatePlayerDying()
	{
		// A smooth time of 5 * deltaTime keeps the tracked point only a few frames behind the
		// body.
		smoothTargetPosition = Vector3.SmoothDamp(
			smoothTargetPosition, 
			player.avatarDeadTransformToFollow.position,
			ref smoothPositionVelocity, 5.0f*Time.deltaTime);
		
		// The minimum height over the floor is at least 3 units, or more if the death set a larger
		// initial distance.
		float verticalUp = Mathf.Max(DEATHCAM_MIN_VERTICAL_DISTANCE, player.flags.deathCamVerticalInitialDistance);
		
		
		// The target sits one unit behind the smoothed body, along the player's forward.
		Vector3 verticalTargetPosition = smoothTargetPosition - player.transform.forward;
		
		Vector3 chunkHitNormal = CharHelper.GetAvatar().physics.lastChunkBelowHitInfo.hitNormal;
		Vector3 chunkHitPoint = CharHelper.GetAvatar().physics.lastChunkBelowHitInfo.hitPoint;

		// Signed height of the camera above the plane of the last floor hit.
		float distOverSlope = Vector3.Dot(camTransform.position - chunkHitPoint, chunkHitNormal);

		float alpha = Mathf.Clamp01((distOverSlope - verticalUp) / (DEATHCAM_MAX_VERTICAL_DISTANCE - verticalUp));

		// Below the minimum height the lift snaps to the minimum; between the minimum and 15 units
		// it grows by chunkHitNormal * (1 - alpha) per second, slowing as it nears 15; above 15 it
		// stays. With a minimum of 3 and a height of 9, alpha is 0.5.
		if (distOverSlope < verticalUp)
		{
			deathCamVerticalMovement = chunkHitNormal * verticalUp;
		}
		else if (distOverSlope < DEATHCAM_MAX_VERTICAL_DISTANCE)
		{
			deathCamVerticalMovement += chunkHitNormal * Time.deltaTime * (1.0f - alpha);
		}
		
		
		
		var camToTargetVect = smoothTargetPosition - camTransform.position;
		Vector3 extraCamOffset = Vector3.zero;
		float clipExtraMultiplier = 10.0f;
		
		// If the camera is closer to the tracked point than ten near-clip distances, the shortfall
		// is subtracted along the line to the body and pushes the target back; with a near plane
		// of 0.3 and a distance of 2, the camera is pushed back 1 unit.
		if (camToTargetVect.magnitude < cam.nearClipPlane * clipExtraMultiplier)
		{
			extraCamOffset = camToTargetVect.normalized * (cam.nearClipPlane * clipExtraMultiplier - camToTargetVect.magnitude);
		}
		
		// When the player falls into the abyss the camera stays where it is and only turns to
		// watch.
		if (player.flags.deathType != AvatarDeathType.FallIntoAbyss)
		{
			camTransform.position = Vector3.MoveTowards(
				camTransform.position, verticalTargetPosition+deathCamVerticalMovement-extraCamOffset, 
				10.0f*Time.deltaTime);	
		}
		
		// LookAt is skipped when the body is within about 11 degrees of straight above or below
		// the camera, where the look direction almost matches the world up vector.
		var dot = Vector3.Dot(
			(player.avatarDeadTransformToFollow.position - camTransform.position).normalized,
			Vector3.up);
		
		// Shake is added after the move, so the next frame's MoveTowards starts from the shaken
		// position.
		camTransform.position += shakeOffset;
		
		
		if (Mathf.Abs(dot) < 0.98f)
		{
			camTransform.LookAt(this.player.avatarDeadTransformToFollow.position);
		}
	}
	
	/// <summary>
	/// Normal running camera: with a floor chunk below, the heading comes from the path and the
	/// pose is adjusted for floor slope and tunnel walls; without one, the last heading is kept.
	/// </summary>
	private void UpdateFollowPlayer()
	{
		Vector3 newPos = this.playerPosition;
		Quaternion newRot = this.camTransform.rotation;
		TrackChunkHitInfo floorChunk = this.player.physics.lastChunkBelowHitInfo;
		
		if (floorChunk.chunk != null)
		{

			Vector3 dir = GetInterpolatedForwardFromPath(ref newRot);
			
			CheckCameraCollisionAgainstTrack(ref newPos, ref newRot, dir);
		}
		else
		{
			newRot = this.lastChunkBelowRotation;
			newPos = this.playerPosition + newRot * this.FollowDelta;
		}
		
		newPos += shakeOffset;
		
		lastChunkBelowRotation = newRot;
		// Keeps the dying camera's tracked point on the player, so a death starts smoothing from
		// the current position.
		this.smoothTargetPosition = player.trans.position;
		this.UpdateCameraSmooth(newPos, newRot);
	}
	
	/// <summary>
	/// Before a versus start the camera faces world +z and, while more than 1 second of start delay
	/// remains, pans from the leftmost avatar to the rightmost one, ghosts included.
	/// </summary>
	private void UpdateWaitingVersusStart()
	{
		Quaternion newRot = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		Vector3 newPos = this.playerPosition + newRot * this.FollowDelta;
		
		if (VersusManager.Instance.StartDelayTime > VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET)
		{
			// panningAlpha is 0 at 4 seconds of delay, 0.5 at 2.5 and 1 at 1; Vector3.Lerp clamps
			// it, so with more than 4 seconds left the camera rests at the left end.
			float panningAlpha = 1.0f - 
				(VersusManager.Instance.StartDelayTime - VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET) / 
				3.0f;
			
			Vector3 leftPanningPos = player.trans.position - Vector3.right*VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET;
			Vector3 rightPanningPos = player.trans.position + Vector3.right*VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET;
				
			List<GhostAvatar> ghosts = GhostManager.Instance.GetGhosts();
			
			// Each ghost can widen the span by its x position plus or minus 1; the full position
			// of the outermost avatar is used, so height and depth come from that avatar too.
			for(int i = 0; i < ghosts.Count; ++i)
			{
				if (ghosts[i].trans.position.x - VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET < leftPanningPos.x)
				{
					leftPanningPos = ghosts[i].trans.position - Vector3.right*VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET;
				}
				
				if (ghosts[i].trans.position.x + VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET > rightPanningPos.x)
				{
					rightPanningPos = ghosts[i].trans.position + Vector3.right*VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET;
				}
			}

			// A closer, lower offset than FollowDelta is used while panning.
			Vector3 offset = new Vector3(0, 2.0f, -5.4f);
			newPos = Vector3.Lerp(leftPanningPos, rightPanningPos, panningAlpha) + newRot * offset;
			
			speedMultiplier = 1.0f;
		}
		else
		{
			// In the final second the camera eases toward the normal follow position at a tenth of
			// its usual speed.
			speedMultiplier = 0.1f;
		}
		
		this.UpdateCameraSmooth(newPos, newRot);
	}
	
	/// <summary>
	/// Safety spring: the heading is the floor forward with its up component removed by
	/// Vector3.Exclude, and rotation may turn three times faster than normal.
	/// </summary>
	private void UpdateSafetySpring()
	{
		Vector3 newPos = this.playerPosition;
		Quaternion newRot = this.camTransform.rotation;
		TrackChunkHitInfo floorChunk = this.player.physics.lastChunkBelowHitInfo;
		
		if (floorChunk.chunk != null)
		{
			newRot = Quaternion.LookRotation(Vector3.Exclude(Vector3.up, floorChunk.hitForward).normalized);
		}
		else
		{
			newRot = this.lastChunkBelowRotation;
		}
		
		newPos = this.playerPosition + newRot * this.FollowDelta;
		lastChunkBelowRotation = newRot;
		
		this.UpdateCameraSmooth(newPos, newRot, 3.0f);
	}
	
	private void UpdateRespawn()
	{
		// The explicit cast throws InvalidCastException if the current action is not an
		// ActPlayerRespawning.
		ActPlayerRespawning act = (ActPlayerRespawning) player.avatarStateMachine.GetCurrentAction();
		
		// During the FALL phase the camera does not move at all.
		if(act.RespawnState == ActRespawningState.FALL)
		{
			return;
		}

		TrackChunkHitInfo trackInfo = this.player.physics.lastChunkBelowHitInfo;
		
		if (act.RespawnState == ActRespawningState.SPLINE && trackInfo.chunk != null)
		{
			// The tangent distance is capped at the waypoint's half width before the
			// floor-to-ceiling height is measured.
			float tangentDistance = Mathf.Min(trackInfo.pathTangetDistance, trackInfo.waypoint.halfWidth);
			Vector3 flatFollowDirection = - Vector3.Exclude(Vector3.up, trackInfo.hitForward);
			// followDirection is a world point that starts at the floor hit; only its height is
			// changed below.
			Vector3 followDirection = trackInfo.hitPoint;
			
			// raycast towards floor/ceil and position the camera along the floor //
			float floorCeilDist = trackInfo.waypoint.GetFloorCeilDistance(tangentDistance);
			// The ray starts at 90 percent of the floor-ceiling height above the hit point and is
			// cast straight down for up to five times that height; a hit puts the target 2.5 units
			// above the surface, scaled by the normal's y.
			Vector3 rayOrigin = trackInfo.hitPoint + Vector3.up * floorCeilDist * 0.9f;
			RaycastHit hit;
			if (Physics.Raycast(rayOrigin, Vector3.up * -1, out hit, floorCeilDist * 5.0f, 10240))
			{
				followDirection.y = hit.point.y + hit.normal.y * 2.5f;
			}
			
			// flatFollowDirection is negated here, so the camera faces along the flattened floor
			// forward.
			this.camTransform.forward = flatFollowDirection * -1;	
			
			// A 0.4 second SmoothDamp takes the place of the speed-limited path, and no roll is
			// added in this phase.
			this.camTransform.position = Vector3.SmoothDamp(camTransform.position, 
				followDirection + this.camTransform.rotation * this.FollowDelta,
				ref smoothPositionVelocity, 0.4f);
		}
		else
		{
			// default camera follow until act switches to spline follow //
			
			Vector3 newPos = this.playerPosition;
			// Uses the same heading rule as the safety spring until the respawn reaches its spline
			// phase.
			Quaternion newRot = this.camTransform.rotation;
			TrackChunkHitInfo floorChunk = this.player.physics.lastChunkBelowHitInfo;
			
			if (floorChunk.chunk != null)
			{
				newRot = Quaternion.LookRotation(Vector3.Exclude(Vector3.up, floorChunk.hitForward).normalized);
			}
			else
			{
				newRot = this.lastChunkBelowRotation;
			}
			
			newPos = this.playerPosition + newRot * this.FollowDelta;
			lastChunkBelowRotation = newRot;
			
			this.UpdateCameraSmooth(newPos, newRot, 3.0f);
		}
	}

	/// <summary>
	/// Stomp: while the player moves and has a floor, the heading follows the waypoint forward,
	/// pitched down by StompCameraRotation degrees about the camera's x axis.
	/// </summary>
	private void UpdateStomp()
	{
		Vector3 playerMovementForce = this.playerPosition - this.lastPlayerPosition;
		Quaternion newRot = this.camTransform.rotation;
		TrackChunkHitInfo floorChunk = this.player.physics.lastChunkBelowHitInfo;
		
		if (floorChunk.chunk != null && playerMovementForce.magnitude > 0.001f)
		{
			playerMovementForce = playerMovementForce.normalized;
			newRot = Quaternion.LookRotation(floorChunk.waypoint.forward);
			newRot *= Quaternion.AngleAxis(StompCameraRotation, Vector3.right);
		}
		
		lastChunkBelowRotation = newRot;
		
		// The position uses the camera's current rotation rather than newRot, so it trails the
		// turn by a frame.
		Vector3 newPos = playerPosition + (camTransform.rotation * FollowDelta);
		
		this.UpdateCameraSmooth(newPos, newRot, 2.0f);

	}


	/// <summary>
	/// After a finished event the camera stays in place and turns to watch the living player; it
	/// does nothing when the player is dead or within 0.1 units, where LookRotation would get a
	/// near-zero vector.
	/// </summary>
	private void UpdateEventFinished() {
		if (this.player.Alive)
		{
			Vector3 lookDirection = this.playerPosition - this.camTransform.position;
			if (lookDirection.magnitude > 0.1f)
			{
				Quaternion newRot = Quaternion.LookRotation(lookDirection.normalized, Vector3.up);
				
				UpdateCameraSmooth(this.camTransform.position, newRot, 2.0f);
			}
		}
	}

	
	/// <summary>
	/// The heading runs from the waypoint 50 units behind to the one 50 units ahead, flattened to
	/// the horizontal, or is the floor waypoint's own forward when either neighbour is missing; the
	/// caller must ensure a floor chunk exists, and the result is also written through newRot.
	/// </summary>
	private Vector3 GetInterpolatedForwardFromPath(ref Quaternion newRot)
	{
		TrackChunkHitInfo floorChunk = player.physics.lastChunkBelowHitInfo;
		Vector3 dir = floorChunk.waypoint.forward;
		TrackChunkHitInfo behindInfo = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetChunkBehindInfo(floorChunk.chunk, floorChunk.waypoint.trackDistanceAbsolute, StrafeFloorCameraSmoothingDistance);
		TrackChunkHitInfo aheadInfo = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetChunkAheadInfo(floorChunk.chunk, floorChunk.waypoint.trackDistanceAbsolute, StrafeFloorCameraSmoothingDistance);
		if(behindInfo.chunk != null && aheadInfo.chunk != null)
		{
			dir = (aheadInfo.waypoint.position - behindInfo.waypoint.position).normalized;
		}
		dir.y = 0;
		dir.Normalize();
		
		newRot = Quaternion.LookRotation(dir, Vector3.up);	
		
		// The turn is limited to MaxCameraRotationSpeed * deltaTime from the last heading; a NaN
		// stored heading is logged and skipped, and the unsmoothed heading stored below lets
		// smoothing resume on the next frame.
		if(lastInterpolatedRotationFromForwardValid)
		{
			if(!float.IsNaN(lastInterpolatedRotationFromForward.x))
			{					
				newRot = MathUtils.RotateTowards(lastInterpolatedRotationFromForward, newRot, Time.deltaTime * MaxCameraRotationSpeed);
				dir = newRot * Vector3.forward;
			}
			else
			{
				Debug.LogWarning("CameraFollowPlayer.GetInterpolatedForwardFromPath(): The value of 'lastInterpolatedRotationFromForward' is NaN, resetting");	
			}
		}
		
		this.lastInterpolatedRotationFromForward = newRot;
		this.lastInterpolatedRotationFromForwardValid = true;
		
		return dir;
	}
	
	
	/// <summary>
	/// Builds the follow position from newRot, pitches it with the floor slope when the chunk has a
	/// floor, then probes the track under the camera to keep it off tunnel walls and the ceiling;
	/// floorChunk.chunk must be non-null.
	/// </summary>
	private void CheckCameraCollisionAgainstTrack(ref Vector3 newPos, ref Quaternion newRot, Vector3 fwd)
	{
		TrackChunkHitInfo floorChunk = this.player.physics.lastChunkBelowHitInfo;
		
		newPos = this.playerPosition + newRot * this.FollowDelta;

		if(floorChunk.chunk.trackMeshGenerator.hasFloor)
		{		
			// Pitch is the angle between the floor forward and its horizontal projection, negated
			// uphill and clamped to ±30; a 20 degree downhill gives +20, which turns the camera
			// down about its x axis, and a 40 degree climb gives -30.
			float floorAngle = 0.0f;
			if(!floorChunk.waypoint.dontTrackCamera)
			{
				Vector3 floorFwd = floorChunk.waypoint.forward;
				Vector3 flatFwd = floorFwd;
				flatFwd.y = 0;
				flatFwd.Normalize();
				floorAngle = Vector3.Angle(flatFwd, floorFwd);
				if(floorFwd.y > 0)
				{
					floorAngle = -floorAngle;
				}
				floorAngle = Mathf.Clamp(floorAngle, -MAX_CAMERA_FLOOR_ROTATION_ANGLE, MAX_CAMERA_FLOOR_ROTATION_ANGLE);
			}
			
			Quaternion floorAngleRotation = Quaternion.AngleAxis(floorAngle, Vector3.right);
			
			Quaternion targetRot = newRot * floorAngleRotation;
			
			// Here the pitched rotation is rate-limited from the camera's current rotation, and
			// UpdateCameraSmooth limits it again.
			newRot = MathUtils.RotateTowards(camTransform.rotation, targetRot,
				Time.deltaTime * MaxCameraRotationSpeed * this.speedMultiplier);
				
			newPos = this.playerPosition + newRot * this.FollowDelta;
		}
		
		// Probes the chunk below the planned camera position against the player's floor normal,
		// with half the follow height as the last argument.
		tempHitInfoCamera = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath.GetChunkBelowInfoWithoutPlatforms(newPos, -floorChunk.waypoint.normal, fwd, Mathf.Abs(this.FollowDelta.y) * 0.5f);
		
		if (this.tempHitInfoCamera.chunk != null)
		{
			// TUNNEL WALLS //
			float additionalCameraDistance = 0;
			
			if(tempHitInfoCamera.chunk.sidewallMeshGenerator.hasLeftWall)
			{
				float tangentDistance = tempHitInfoCamera.pathTangetDistance;
				
				float leftWallHalfWidth = -tempHitInfoCamera.waypoint.halfWidth;
				float minWallSmoothingStart = leftWallHalfWidth + MIN_WALL_SMOOTHING_START_DISTANCE - this.FollowDelta.x;
				float minWallSmoothingEnd = leftWallHalfWidth + MIN_WALL_SMOOTHING_END_DISTANCE - this.FollowDelta.x;
				float minWallStop = leftWallHalfWidth + MIN_WALL_DISTANCE - this.FollowDelta.x;
				
				// Inside the smoothing zone the distance is remapped linearly so the stop line
				// lands on the smoothing end. With a half width of 6 and FollowDelta.x of 0 the
				// start is 3.3, the end -1.7 and the stop -4; a camera at -4 maps to -1.7, an
				// extra 2.3 units along the tangent.
				if (tangentDistance < minWallSmoothingStart)
				{
					float newTangentDistance = minWallSmoothingStart + 
						(minWallSmoothingEnd - minWallSmoothingStart)/(minWallStop - minWallSmoothingStart) * 
							(tangentDistance - minWallSmoothingStart);
					
					additionalCameraDistance = -(tangentDistance - newTangentDistance);
				}
			}
			
			// The right wall mirrors the left; if both walls are in range, this result replaces
			// the left one.
			if(tempHitInfoCamera.chunk.sidewallMeshGenerator.hasRightWall)
			{
				float tangentDistance = tempHitInfoCamera.pathTangetDistance;
				
				float rightWallHalfWidth = tempHitInfoCamera.waypoint.halfWidth;
				float minWallSmoothingStart = rightWallHalfWidth - MIN_WALL_SMOOTHING_START_DISTANCE + this.FollowDelta.x;
				float minWallSmoothingEnd = rightWallHalfWidth - MIN_WALL_SMOOTHING_END_DISTANCE + this.FollowDelta.x;
				float minWallStop = rightWallHalfWidth - MIN_WALL_DISTANCE + this.FollowDelta.x;
				
				if (tangentDistance > minWallSmoothingStart)
				{
					float newTangentDistance = minWallSmoothingStart + 
						(minWallSmoothingEnd - minWallSmoothingStart)/(minWallStop - minWallSmoothingStart) * 
							(tangentDistance - minWallSmoothingStart);
					
					additionalCameraDistance = -(tangentDistance - newTangentDistance);
				}
			}
			
			// The sideways push eases at 5 units per second and returns toward zero once the
			// camera is out of range.
			cameraTangentDistance = Mathf.MoveTowards(cameraTangentDistance, additionalCameraDistance, Time.deltaTime*5);
			newPos = newPos + tempHitInfoCamera.waypoint.tangent * cameraTangentDistance;
			
			// TUNNEL CEILING //			
			if(tempHitInfoCamera.chunk.sidewallMeshGenerator.hasCeiling)
			{
				// The ceiling uses the same remap on height above the path plane, with
				// MIN_WALL_DISTANCE as its stop margin, and applies the push at once along the
				// waypoint normal without easing.
				float upDistance = tempHitInfoCamera.pathPlaneDistance;
				
				float ceilHeight = tempHitInfoCamera.waypoint.GetFloorCeilDistance(tempHitInfoCamera.pathTangetDistance);
				float minCeilSmoothingStart = ceilHeight - MIN_CEILING_SMOOTHING_START_DISTANCE + this.FollowDelta.y;
				float minCeilSmoothingEnd = ceilHeight - MIN_CEILING_SMOOTHING_END_DISTANCE + this.FollowDelta.y;
				float minCeilStop = ceilHeight - MIN_WALL_DISTANCE + this.FollowDelta.y;
				
				if (upDistance > minCeilSmoothingStart)
				{
					float newUpDistance = minCeilSmoothingStart + 
						(minCeilSmoothingEnd - minCeilSmoothingStart)/(minCeilStop - minCeilSmoothingStart) * 
							(upDistance - minCeilSmoothingStart);
					
					newPos -= tempHitInfoCamera.waypoint.normal * (upDistance - newUpDistance);
				}
			}	
		}
	}
	
	/// <summary>
	/// Starts the dolly while it is inactive: warp or accelerator time past the smooth time shrinks
	/// the distance to 0.35 of the default depth (-8.4 becomes -2.94), and sprint or jetpack
	/// shrinks it to 0.9 (-7.56). The checks run in order, so StartFx may be called more than once
	/// in a frame; the effect stops only when none of the conditions hold.
	/// </summary>
	private void UpdateDollyZoom()
	{
		if (!dollyZoomFx.FxActive)
		{			
			if (player.flags.acceleratorTime > this.WarpAcceleratorDollyZoomSmoothTime || player.flags.warpTime > this.WarpAcceleratorDollyZoomSmoothTime)
			{
				dollyZoomFx.StartFx(this.defaultFollowDelta.z, this.defaultFollowDelta.z * this.WarpAcceleratorDollyZoomDistanceMultiplier, this.WarpAcceleratorDollyZoomSmoothTime);
			}
			
			if (player.avatarStateMachine.GetCurrentState() == ActionCode.SPRINTING)
			{
				dollyZoomFx.StartFx(this.defaultFollowDelta.z, this.defaultFollowDelta.z * this.SprintDollyZoomDistanceMultiplier, this.SprintDollyZoomSmoothTime);
			}
			
			if (player.avatarStateMachine.GetCurrentState() == ActionCode.USING_JETPACK)
			{
				dollyZoomFx.StartFx(this.defaultFollowDelta.z, this.defaultFollowDelta.z * this.SprintDollyZoomDistanceMultiplier, this.SprintDollyZoomSmoothTime);
			}
		}
		
		if (dollyZoomFx.FxActive && player.flags.acceleratorTime < this.WarpAcceleratorDollyZoomSmoothTime && player.flags.warpTime < this.WarpAcceleratorDollyZoomSmoothTime && player.avatarStateMachine.GetCurrentState() != ActionCode.SPRINTING && player.avatarStateMachine.GetCurrentState() != ActionCode.USING_JETPACK)
		{
			dollyZoomFx.StopFx();
		}
	}
	
	/// <summary>
	/// Places the camera at player + FollowDelta without rotating the offset, faces it along the
	/// player's forward, and clears the heading history, last position, death lift and dolly.
	/// </summary>
	public void Reset()
	{
		lastChunkBelowRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		camTransform.position = player.trans.position + FollowDelta;
		camTransform.rotation = Quaternion.LookRotation(player.transform.forward);
		previousRotationNoTilting = camTransform.rotation;
		lastInterpolatedRotationFromForwardValid = false;
		lastPlayerPosition = player.trans.position;
		deathCamVerticalMovement = Vector3.zero;
		
		dollyZoomFx.ResetFx();
	}
	
	/// <summary>
	/// Editor display of the last camera probe: hit normal in white, hit point in blue, forward in
	/// red.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(tempHitInfoCamera.chunk != null)
		{			
			Gizmos.color = Color.white;
			Gizmos.DrawLine(tempHitInfoCamera.hitPoint, tempHitInfoCamera.hitPoint + tempHitInfoCamera.hitNormal * 2);
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(tempHitInfoCamera.hitPoint, 0.25f);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(tempHitInfoCamera.hitPoint, tempHitInfoCamera.hitPoint + tempHitInfoCamera.hitForward * 2);
		}
	}
}
