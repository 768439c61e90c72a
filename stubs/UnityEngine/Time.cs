// Stand-in for Unity's Time: a fixed 1/60 s step per frame, scaled by timeScale; realtimeSinceStartup follows frames too.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static float fixedDeltaTime = FrameStep;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		private static float levelLoadTime;
		// The clocks are summed in double, as the engine keeps them: a float sum of 1/60 s steps drifts by tenths of a second
		// once a process has run for an hour of frames.
		private static double clock, unscaledClock;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameStep;
			deltaTime = FrameStep * timeScale;
			time = (float)(clock += deltaTime);
			unscaledTime = realtimeSinceStartup = (float)(unscaledClock += FrameStep);
		}

		internal static void LevelLoaded() { levelLoadTime = time; }
	}
}
