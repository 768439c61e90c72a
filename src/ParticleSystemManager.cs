using UnityEngine;

/// <summary>
/// The scene's shared particle effects, each moved to where it is wanted and played: snow splashes,
/// the snow a shaken tree drops, explosions, blood and the smoke of a broken snowmobile.
/// </summary>
public class ParticleSystemManager : MonoBehaviorSingleton<ParticleSystemManager>
{
	public ParticleSystem snowSplash;
	public ParticleSystem playerSnowSplash;
	public ParticleSystem mediumSnowSplash;
	public ParticleSystem treeShakeSnow;
	public ParticleSystem explosion;
	public ParticleSystem bloodExplosion;
	public ParticleSystem snowmobileSmoke;

	public void Reset()
	{
		Stop(snowSplash);
		Stop(playerSnowSplash);
		Stop(mediumSnowSplash);
		Stop(treeShakeSnow);
		Stop(explosion);
		Stop(bloodExplosion);
		StopSnowmobileSmokeEffect();
	}

	/// <summary>
	/// The player's landing has its own, bigger splash when there is one.
	/// </summary>
	public void PlaySnowSplash(Vector3 position, Vector3 normal, bool isPlayer)
	{
		ParticleSystem splash = isPlayer && playerSnowSplash != null ? playerSnowSplash : snowSplash;
		Play(splash, position, Quaternion.LookRotation(normal));
	}

	public void PlayMediumSnowSplash(Vector3 position, bool isPlayer)
	{
		Play(mediumSnowSplash, position, Quaternion.identity);
	}

	/// <summary>
	/// The snow follows the shaken model, at localOffset from it.
	/// </summary>
	public void PlayTreeShakeSnow(Transform parent, Vector3 localOffset)
	{
		if (treeShakeSnow != null)
		{
			treeShakeSnow.transform.parent = parent;
			treeShakeSnow.transform.localPosition = localOffset;
			treeShakeSnow.Play();
		}
	}

	public void PlayExplosion(Vector3 position)
	{
		Play(explosion, position, Quaternion.identity);
	}

	public void PlayBloodExplosion(Vector3 position)
	{
		Play(bloodExplosion, position, Quaternion.identity);
	}

	public void PlaySnowmobileSmokeEffect(Transform snowmobile)
	{
		if (snowmobileSmoke != null)
		{
			snowmobileSmoke.transform.parent = snowmobile;
			snowmobileSmoke.transform.localPosition = Vector3.zero;
			snowmobileSmoke.Play();
		}
	}

	public void StopSnowmobileSmokeEffect()
	{
		if (snowmobileSmoke != null)
		{
			snowmobileSmoke.Stop();
			snowmobileSmoke.transform.parent = transform;
		}
	}

	private static void Play(ParticleSystem particles, Vector3 position, Quaternion rotation)
	{
		if (particles != null)
		{
			particles.transform.position = position;
			particles.transform.rotation = rotation;
			particles.Play();
		}
	}

	private static void Stop(ParticleSystem particles)
	{
		if (particles != null)
		{
			particles.Stop();
		}
	}
}
