// Stand-in for Unity's AnimationCurve: Hermite curve through keyframes; Evaluate holds the end values outside the keys, or
// past the last key repeats (Loop) or mirrors (PingPong) the curve as postWrapMode says.
using System;

namespace UnityEngine
{
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return m_Keys.Length; } }

		public WrapMode postWrapMode = WrapMode.Default;

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			float span = m_Keys[n - 1].time - m_Keys[0].time;
			if (time > m_Keys[n - 1].time && span > 0f && (postWrapMode == WrapMode.Loop || postWrapMode == WrapMode.PingPong))
			{
				float t = (time - m_Keys[0].time) % (postWrapMode == WrapMode.Loop ? span : 2f * span);
				time = m_Keys[0].time + (t > span ? 2f * span - t : t);
			}
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];
			// An infinite tangent makes a step: the value holds until the next key.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
