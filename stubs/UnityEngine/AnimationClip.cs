// Stand-in for Unity's AnimationClip: no curves are sampled (nothing is drawn); a clip has its length and its events.
// Stand-in only: the length is set by whoever builds the clip (in Unity it comes from the clip's keys).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> clipEvents = new List<AnimationEvent>();

		public float length;

		public AnimationEvent[] events
		{
			get { return clipEvents.ToArray(); }
			set { clipEvents.Clear(); if (value != null) clipEvents.AddRange(value); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			clipEvents.Add(evt);
		}
	}
}
