// Stand-in for Unity's Time: a fixed 1/60 s step per frame, scaled by timeScale; realtimeSinceStartup follows frames too.
// The clocks are kept in double, as the engine keeps its own, so a long session's times do not drift by float rounding.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get { return (float)scaledClock; } }
		public static float unscaledTime { get { return (float)clock; } }
		public static float realtimeSinceStartup { get { return (float)clock; } }
		public static float timeSinceLevelLoad { get { return (float)(scaledClock - levelLoadTime); } }
		public static float fixedDeltaTime = FrameStep;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		private static double clock;
		private static double scaledClock;
		private static double levelLoadTime;

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = FrameStep;
			deltaTime = FrameStep * timeScale;
			scaledClock += deltaTime;
			clock += FrameStep;
		}

		internal static void LevelLoaded() { levelLoadTime = scaledClock; }
	}
}
