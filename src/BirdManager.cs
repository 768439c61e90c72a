/*
 * Spawns one bird vehicle beside the track at random intervals while play allows it. Update counts
 * a timer down only while no bird exists and every guard passes: not paused, birds allowed by the
 * game mode, no mob vehicle requirement, not in a portal or tutorial, not in icy caves, and the
 * avatar not already riding a bird. When the timer drops below zero, it asks VehicleFactory for a
 * bird placed from the avatar's last chunk waypoint and draws a new delay. Reset drops the tracked
 * bird and re-rolls the timer.
 */
using UnityEngine;

public class BirdManager : MonoBehaviorSingleton<BirdManager>
{
	public float minTimeBetweenBirds = 3f;

	public float maxTimeBetweenBirds = 7f;

	/// <summary>
	/// Seconds until the next spawn attempt, drawn from [min, max] on Initialize, after each
	/// attempt and on Reset.
	/// </summary>
	private float nextBirdTimer;

	/// <summary>
	/// The one bird this manager tracks; Unity's bool conversion treats a destroyed bird as absent,
	/// so the countdown resumes once it is gone.
	/// </summary>
	private VehicleBird bird;

	protected override void Initialize()
	{
		nextBirdTimer = Random.Range(minTimeBetweenBirds, maxTimeBetweenBirds);
	}

	public void Update()
	{
		if (PauseManager.Pause)
		{
			return;
		}
		if (!GameModeManager.AllowFlyingBirds())
		{
			return;
		}
		if (GameModeManager.GetMode() == GameMode.Mob && MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.Requirements.Vehicle != 0)
		{
			return;
		}
		if (MonoBehaviorSingleton<TrackManager>.Instance.InsidePortal)
		{
			return;
		}
		if (MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive)
		{
			return;
		}
		if (DefaultTrackGenerator.Instance.ActiveLocation == LocationType.IcyCaves)
		{
			return;
		}
		if (CharHelper.GetAvatarState() == ActionCode.USING_BIRD)
		{
			return;
		}
		if (!bird)
		{
			nextBirdTimer -= Time.deltaTime;
			if (nextBirdTimer < 0f)
			{
				AddBird();
				// Re-rolled even when AddBird found no valid position, so a failed attempt waits a
				// whole new interval; with the defaults the next try comes 3 to 7 seconds later.
				nextBirdTimer = Random.Range(minTimeBetweenBirds, maxTimeBetweenBirds);
			}
		}
	}

	public void Reset()
	{
		if (bird != null)
		{
			// A bird the avatar is riding is left alive and is only forgotten.
			if ((bool)bird && !bird.IsOnAvatar)
			{
				Object.Destroy(bird.gameObject);
			}
			bird = null;
		}
		nextBirdTimer = Random.Range(minTimeBetweenBirds, maxTimeBetweenBirds);
	}

	private void AddBird()
	{
		Vector3 position;
		Quaternion rotation;
		if (GetValidRandomBirdPosition(out position, out rotation))
		{
			bird = MonoBehaviorSingleton<VehicleFactory>.Instance.CreateVehicle(VehicleType.Bird, position, rotation) as VehicleBird;
		}
	}

	/// <summary>
	/// Returns false with no avatar, no chunk below it, or a chunk with a ceiling; otherwise it
	/// uses the waypoint's rotation and places the bird 15 units along the tangent if the right
	/// wall is missing, 15 units against it if the left wall is missing, else on the waypoint
	/// itself.
	/// </summary>
	private bool GetValidRandomBirdPosition(out Vector3 position, out Quaternion rotation)
	{
		position = Vector3.zero;
		rotation = Quaternion.identity;
		PlayerAvatar avatar = CharHelper.GetAvatar();
		if (!avatar)
		{
			return false;
		}
		TrackChunkHitInfo lastChunkBelowHitInfo = avatar.physics.lastChunkBelowHitInfo;
		if (lastChunkBelowHitInfo.chunk != null && !lastChunkBelowHitInfo.chunk.sidewallMeshGenerator.hasCeiling)
		{
			rotation = lastChunkBelowHitInfo.waypoint.rotation;
			if (!lastChunkBelowHitInfo.chunk.sidewallMeshGenerator.hasRightWall)
			{
				position = lastChunkBelowHitInfo.waypoint.position + lastChunkBelowHitInfo.waypoint.tangent * 15f;
				return true;
			}
			if (!lastChunkBelowHitInfo.chunk.sidewallMeshGenerator.hasLeftWall)
			{
				position = lastChunkBelowHitInfo.waypoint.position - lastChunkBelowHitInfo.waypoint.tangent * 15f;
				return true;
			}
			if (!lastChunkBelowHitInfo.chunk.sidewallMeshGenerator.hasCeiling)
			{
				position = lastChunkBelowHitInfo.waypoint.position;
				return true;
			}
		}
		return false;
	}
}
