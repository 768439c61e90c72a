// Stand-in for Unity's legacy Animation component: Play plays its clip once on game time (Time.deltaTime, so a paused
// game holds it); as the time passes an event's time, the event's function is called on the object's behaviours.
// Nothing is posed (no curves).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private static readonly List<Animation> playing = new List<Animation>();

		public AnimationClip clip;

		private float time;

		public bool isPlaying
		{
			get { return playing.Contains(this); }
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			time = 0f;
			if (!playing.Contains(this))
				playing.Add(this);
			// An event at the very start fires as the clip begins.
			Fire(-1f, 0f);
			return true;
		}

		/// <summary>Stand-in only, called by the frame step: the playing animations move on and fire their events.</summary>
		internal static void Advance(float deltaTime)
		{
			foreach (Animation a in playing.ToArray())
			{
				if (a.destroyed || a.clip == null) { playing.Remove(a); continue; }
				if (!a.isActiveAndEnabled) continue;
				float from = a.time;
				a.time += deltaTime;
				a.Fire(from, a.time);
				if (a.time >= a.clip.length)
					playing.Remove(a);
			}
		}

		internal static void Reset()
		{
			playing.Clear();
		}

		// The events with from < time <= to.
		private void Fire(float from, float to)
		{
			foreach (AnimationEvent evt in clip.events)
			{
				if (evt.time > from && evt.time <= to)
					Send(evt);
			}
		}

		private void Send(AnimationEvent evt)
		{
			foreach (Component c in gameObject.GetComponents<Component>())
			{
				if (!(c is MonoBehaviour b) || !b.isActiveAndEnabled)
					continue;
				MethodInfo m = null;
				for (Type t = b.GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == evt.functionName && mi.GetParameters().Length <= 1) { m = mi; break; }
				}
				if (m == null)
					continue;
				ParameterInfo[] ps = m.GetParameters();
				object arg = null;
				if (ps.Length == 1)
				{
					Type p = ps[0].ParameterType;
					arg = p == typeof(int) ? evt.intParameter : p == typeof(float) ? evt.floatParameter : p == typeof(string) ? evt.stringParameter
						: p == typeof(AnimationEvent) ? evt : (object)evt.objectReferenceParameter;
				}
				PlayerLoop.CallReturning(b, evt.functionName, ps.Length == 1 ? new[] { arg } : new object[0]);
			}
		}
	}
}
