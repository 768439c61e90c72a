// Stands in for UnityEngine.Event: the GUI event OnGUI is handling; here each frame's single OnGUI pass is a repaint.
namespace UnityEngine
{
	public class Event
	{
		public static Event current { get; set; } = new Event { type = EventType.Repaint };

		public EventType type { get; set; }
	}
}
