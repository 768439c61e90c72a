// Stands in for UnityEngine.GUIStyle: how a GUI control looks; held only, since nothing is drawn.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}
}
