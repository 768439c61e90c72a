using UnityEngine;

/// <summary>
/// Moves the avatar down the track. The track is found through the chunks' own hit tests
/// (TrackChunk.IsPointInside on the chunk below and the ones after it); the avatar stands on the
/// chunk's surface while it has a floor there, and falls under gravity otherwise. Past the track's
/// edge it hits the side wall.
/// </summary>
public class AvatarPhysics
{
	/// <summary>
	/// How far below the avatar the surface may drop in one step and still be followed.
	/// </summary>
	private const float FLOOR_FOLLOW_DISTANCE = 1.5f;
	private const float FLOOR_CONTACT_DISTANCE = 0.05f;
	private const float SIDE_WALL_MARGIN = 0.5f;

	public AvatarFlags flags;
	public TrackChunkHitInfo lastChunkBelowHitInfo;

	private Avatar avatar;
	private Transform trans;
	private Vector3 currentVelocity;
	private bool onFloor;
	private bool overTrack;

	public AvatarPhysics(Avatar avatar)
	{
		this.avatar = avatar;
		this.trans = avatar.trans;
		this.flags = avatar.flags;
	}

	public Vector3 velocity
	{
		get { return currentVelocity; }
		set { currentVelocity = value; }
	}

	/// <summary>
	/// The track's forward, right and up where the avatar is; the avatar's own while off the track.
	/// </summary>
	public Vector3 Forward
	{
		get { return overTrack ? lastChunkBelowHitInfo.hitForward : trans.forward; }
	}

	public Vector3 Right
	{
		get { return overTrack ? lastChunkBelowHitInfo.waypoint.tangent : trans.right; }
	}

	public Vector3 Up
	{
		get { return overTrack ? lastChunkBelowHitInfo.waypoint.normal : Vector3.up; }
	}

	/// <summary>
	/// True while a chunk lies below (or above) the avatar.
	/// </summary>
	public bool IsOverTrack()
	{
		return overTrack;
	}

	public void Reset()
	{
		currentVelocity = Vector3.zero;
		onFloor = false;
		overTrack = false;
		lastChunkBelowHitInfo.Clear();
	}

	public bool IsOnFloor()
	{
		return onFloor;
	}

	/// <summary>
	/// Speed along the track.
	/// </summary>
	public float GetSpeed()
	{
		return Vector3.Dot(currentVelocity, Forward);
	}

	/// <summary>
	/// Height above the track's surface (negative below it); large when no chunk is below.
	/// </summary>
	public float GetHeightAboveTrack()
	{
		return overTrack ? lastChunkBelowHitInfo.hitDistance : float.MaxValue;
	}

	/// <summary>
	/// Off the floor and fallen past the death depth below the track, or below where the avatar
	/// left it.
	/// </summary>
	public bool IsFallingIntoAbyss()
	{
		if (onFloor || lastChunkBelowHitInfo.chunk == null)
		{
			return false;
		}
		float depth = avatar.attributes.FallDeathDepth;
		if (overTrack)
		{
			return lastChunkBelowHitInfo.hitDistance < -depth;
		}
		return trans.position.y < lastChunkBelowHitInfo.hitPoint.y - depth;
	}

	public bool HasFloorBelow()
	{
		return overTrack && lastChunkBelowHitInfo.chunk.trackMeshGenerator.hasFloor;
	}

	/// <summary>
	/// After the avatar was placed from outside: finds its chunk, stands it on the floor and points
	/// it down the track.
	/// </summary>
	public void PositionWasResetted()
	{
		lastChunkBelowHitInfo.Clear();
		UpdateLastChunkBelowInfo();
		onFloor = false;
		if (overTrack)
		{
			StandOnFloor();
			currentVelocity = Forward * Vector3.Dot(currentVelocity, Forward);
			trans.rotation = Quaternion.LookRotation(Forward, Up);
		}
	}

	/// <summary>
	/// Finds the chunk below the avatar: first the one it was on, then those after it, then the
	/// path's own search.
	/// </summary>
	public void UpdateLastChunkBelowInfo()
	{
		TrackPath path = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath;
		Vector3 pos = trans.position;
		TrackChunkHitInfo hitInfo;

		TrackChunk chunk = lastChunkBelowHitInfo.chunk;
		for (int i = 0; chunk != null && i < 3; i++)
		{
			if (chunk.IsPointInside(pos, out hitInfo))
			{
				lastChunkBelowHitInfo = hitInfo;
				overTrack = true;
				return;
			}
			TrackChunkBehavior next = path != null ? path.GetNextChunkBehavior(chunk) : null;
			chunk = next != null ? next.chunk : null;
		}

		if (path != null)
		{
			hitInfo = path.GetChunkBelowInfoWithoutPlatforms(pos, -trans.up, trans.forward, 1);
			if (hitInfo.chunk != null)
			{
				lastChunkBelowHitInfo = hitInfo;
				overTrack = true;
				return;
			}
		}
		// The last chunk is kept so that the track behind and the camera still know where the
		// avatar left it.
		overTrack = false;
	}

	/// <summary>
	/// One step of riding: the speed along the track goes toward maxSpeed by acceleration, the
	/// sideways speed toward sideSpeed; off the floor gravity pulls down.
	/// </summary>
	public void Move(float dt, float maxSpeed, float acceleration, float sideSpeed, float sideAcceleration)
	{
		Vector3 forward = Forward;
		Vector3 right = Right;
		float forwardSpeed = Vector3.Dot(currentVelocity, forward);
		float rightSpeed = Vector3.Dot(currentVelocity, right);
		Vector3 rest = currentVelocity - forward * forwardSpeed - right * rightSpeed;

		forwardSpeed = Mathf.MoveTowards(forwardSpeed, maxSpeed, acceleration * dt);
		rightSpeed = Mathf.MoveTowards(rightSpeed, sideSpeed, sideAcceleration * dt);
		currentVelocity = forward * forwardSpeed + right * rightSpeed + rest;

		Integrate(dt, true);
	}

	/// <summary>
	/// One step without steering: the velocity is kept, with gravity when asked.
	/// </summary>
	public void Integrate(float dt, bool gravity)
	{
		if (onFloor)
		{
			// Only the part along the surface moves the avatar while it stands.
			Vector3 up = Up;
			currentVelocity -= up * Vector3.Dot(currentVelocity, up);
		}
		if (gravity && !onFloor)
		{
			currentVelocity += Vector3.down * avatar.attributes.Gravity * dt;
		}

		Vector3 before = trans.position;
		trans.position += currentVelocity * dt;
		UpdateLastChunkBelowInfo();
		ResolveFloor();
		ResolveSideWalls();

		Vector3 moved = trans.position - before;
		float distance = Vector3.Dot(moved, Forward);
		if (distance > 0f)
		{
			flags.travelledDistance += distance;
			flags.travelledDistancePartial += distance;
			flags.travelledDistanceSinceLastAccident += distance;
			flags.travelledDistanceSinceLastAccidentPartial += distance;
			if (avatar.ActiveVehicle != null)
			{
				flags.vehicleDistance += distance;
				flags.vehicleDistancePartial += distance;
			}
		}
		if (!onFloor)
		{
			flags.airTime += dt;
		}
		if (overTrack)
		{
			Vector3 look = currentVelocity - Up * Vector3.Dot(currentVelocity, Up);
			if (look.sqrMagnitude < 0.01f)
			{
				look = Forward;
			}
			trans.rotation = Quaternion.LookRotation(look, Up);
		}
	}

	/// <summary>
	/// Leaves the floor upward at the given speed.
	/// </summary>
	public void Jump(float speed)
	{
		Vector3 up = Up;
		currentVelocity += up * (speed - Vector3.Dot(currentVelocity, up));
		onFloor = false;
	}

	/// <summary>
	/// Stops standing, for moves that carry the avatar off the surface (a rail, a spring, flight).
	/// </summary>
	public void LeaveFloor()
	{
		onFloor = false;
	}

	private void ResolveFloor()
	{
		if (!HasFloorBelow())
		{
			onFloor = false;
			return;
		}
		float height = lastChunkBelowHitInfo.hitDistance;
		float upSpeed = Vector3.Dot(currentVelocity, Up);
		bool touching = height <= FLOOR_CONTACT_DISTANCE && height > -FLOOR_FOLLOW_DISTANCE;
		// Standing, it follows the surface where it drops away (a crest), until it is left by a jump or a fall.
		bool following = onFloor && height <= FLOOR_FOLLOW_DISTANCE && height > -FLOOR_FOLLOW_DISTANCE;
		if ((touching && upSpeed <= 0f) || following)
		{
			if (!onFloor)
			{
				flags.floorImpactSpeed = -upSpeed;
			}
			StandOnFloor();
		}
		else
		{
			onFloor = false;
		}
	}

	private void StandOnFloor()
	{
		if (!HasFloorBelow())
		{
			return;
		}
		Vector3 up = Up;
		trans.position -= up * lastChunkBelowHitInfo.hitDistance;
		lastChunkBelowHitInfo.hitDistance = 0f;
		lastChunkBelowHitInfo.pathPlaneDistance = 0f;
		float upSpeed = Vector3.Dot(currentVelocity, up);
		if (upSpeed < 0f)
		{
			currentVelocity -= up * upSpeed;
		}
		onFloor = true;
		flags.lastOnFloorTime = Time.time;
	}

	/// <summary>
	/// Past the track's half width the side wall pushes the avatar back; run into, it is a wall hit
	/// (as Avatar.OnHit has it for a wall), and the sideways speed it hit with is kept for the side
	/// impact event.
	/// </summary>
	private void ResolveSideWalls()
	{
		if (!overTrack)
		{
			return;
		}
		float limit = lastChunkBelowHitInfo.waypoint.halfWidth - SIDE_WALL_MARGIN;
		float side = lastChunkBelowHitInfo.pathTangetDistance;
		if (limit <= 0f || Mathf.Abs(side) <= limit)
		{
			return;
		}
		Vector3 right = Right;
		float over = side - Mathf.Sign(side) * limit;
		trans.position -= right * over;
		lastChunkBelowHitInfo.pathTangetDistance -= over;
		float rightSpeed = Vector3.Dot(currentVelocity, right);
		if (rightSpeed * side > 0f)
		{
			currentVelocity -= right * rightSpeed;
			if (flags.sideImpactInvulnerabilityTime <= 0f)
			{
				// A fresh hit is a wall hit; the side impact after it throws the avatar off the wall.
				flags.hitWall |= flags.sideImpactSpeed == 0f;
				flags.sideImpactSpeed = rightSpeed;
			}
		}
	}
}
