using UnityEngine;

namespace Host
{
	/// <summary>
	/// The run's data: the power-ups' spacing and the free bird's height.
	/// </summary>
	public static class RunEffects
	{
		/// <summary>
		/// The track's run data: the power-ups' spacing (PowerUpManager) and the free bird's height.
		/// </summary>
		public static void Track(ParticleSystemManager particles)
		{
			PowerUpManager powerUps = Object.FindObjectOfType<PowerUpManager>();
			// PowerUpManager's own example (last = 100, min = 50, max = 300): a power-up at least every 300 m, or by its timer
			// on a chunk that starts within 50 m of the last one.
			powerUps.minDistanceBetweenPowerups = 50f;
			powerUps.maxDistanceBetweenPowerups = 300f;
			// The code gives no time: 300 m at the rider's top speed (AvatarAttributes.MaxSpeed 25 m/s) is 12 s; from 8 to 16 s.
			powerUps.minTimeBetweenPowerups = 8f;
			powerUps.maxTimeBetweenPowerups = 16f;
			// BirdManager puts a free bird on the track's middle where the rider is (hills have walls both sides), at the track's
			// waypoint, level with the rider's head (2 m up); its model flies 2 m higher, clear of the head and where a jump reaches
			// (AvatarAttributes: JumpSpeed 14, Gravity 40: 2.45 m up).
			Resources.Load<GameObject>("Character/Bird/Bird").GetComponent<SphereCollider>().center = new Vector3(0f, 2f, 0f);
		}
	}
}
