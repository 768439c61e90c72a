using UnityEngine;

/// <summary>
/// A bird. Free (BirdManager spawns it beside the track) it flies on along the track, slower than
/// the player, and the player who touches it catches it (a bird vehicle hit; the avatar then
/// mounts its own). Ridden, it lets go under a ceiling, where it cannot fly.
/// </summary>
public class VehicleBird : Vehicle
{
	public float flyingSpeed = 10f;

	public bool IsOnAvatar
	{
		get { return avatar != null; }
	}

	public override void Update()
	{
		base.Update();
		if (avatar == null)
		{
			transform.position += transform.forward * flyingSpeed * Time.deltaTime;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (avatar != null)
		{
			return;
		}
		PlayerAvatar player = other.GetComponent<PlayerAvatar>();
		if (player != null && player.Alive && player.ActiveVehicleType != VehicleType.Bird)
		{
			player.flags.VehicleHit(VehicleType.Bird);
			Destroy(gameObject);
		}
	}

	public bool ShouldUnequipBird()
	{
		TrackChunkHitInfo below = avatar.physics.lastChunkBelowHitInfo;
		return below.chunk != null && below.chunk.sidewallMeshGenerator.hasCeiling;
	}
}
