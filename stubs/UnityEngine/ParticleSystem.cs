// Stand-in for Unity's (legacy-API) ParticleSystem: holds its emission settings; no particles exist.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSize = 1f;
		public Color startColor = Color.white;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}
}
