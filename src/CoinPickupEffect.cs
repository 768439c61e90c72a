using UnityEngine;

/// <summary>
/// The sparkle on the player when a coin is picked up (its particle systems are children).
/// </summary>
public class CoinPickupEffect : MonoBehaviour
{
	public void Play()
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; i++)
		{
			particles[i].Play();
		}
	}
}
