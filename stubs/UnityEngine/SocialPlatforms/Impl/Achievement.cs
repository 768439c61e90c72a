// Stand-in for Unity's UnityEngine.SocialPlatforms.Impl.Achievement: an achievement's progress (0 to 100 percent).
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public bool hidden { get; internal set; }
		public DateTime lastReportedDate { get; internal set; }

		/// <summary>Reports id and percentCompleted to the active platform.</summary>
		public void ReportProgress(Action<bool> callback)
		{
			Social.Active.ReportProgress(id, percentCompleted, callback);
		}
	}
}
