// Stand-in for Unity's Random (UnityEngine.Random): one global generator (a System.Random, made anew when seed is set; the first seed is 0 so runs repeat).
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed;
		private static System.Random s_Rng = new System.Random(0);

		// The last seed set; setting it restarts the sequence.
		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// 0 to 1, both ends included.
		public static float value { get { return s_Rng.Next(16777217) / 16777216f; } }

		// min to max, both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min up to but not including max; min when they are equal (and max excluded, min included, when min > max).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)s_Rng.NextInt64(min, max);
			return (int)(min - s_Rng.NextInt64((long)min - max));
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float phi = value * 2f * Mathf.PI;
				float r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi), z);
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float r = (float)Math.Sqrt(value);
				float phi = value * 2f * Mathf.PI;
				return new Vector2(r * (float)Math.Cos(phi), r * (float)Math.Sin(phi));
			}
		}
	}
}
