// Stand-in for Unity's AudioSource: no sound is made, but playback time runs with the frames (Time.realtimeSinceStartup, times pitch)
// and a clip that does not loop stops at its length.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		public float dopplerLevel = 1f;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		private bool playing;
		private bool paused;
		private float startPosition;
		private float startClock;

		public bool isPlaying { get { Advance(); return playing && !paused; } }

		public float time
		{
			get
			{
				Advance();
				if (!playing || paused) return startPosition;
				float t = startPosition + (Time.realtimeSinceStartup - startClock) * pitch;
				return loop && clip != null && clip.length > 0f ? t % clip.length : t;
			}
			set
			{
				startPosition = value;
				startClock = Time.realtimeSinceStartup;
			}
		}

		// Starts from the set time, or carries on from where Pause left it.
		public void Play()
		{
			if (clip == null) return;
			startClock = Time.realtimeSinceStartup;
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			if (!playing || paused) return;
			startPosition = time;
			paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			startPosition = 0f;
		}

		// A clip that does not loop ends once its length has played.
		private void Advance()
		{
			if (!playing || paused || loop) return;
			float length = clip != null ? clip.length : 0f;
			if (startPosition + (Time.realtimeSinceStartup - startClock) * pitch >= length) Stop();
		}
	}
}
