// Stands in for UnityEngine.GUIStyleState: a GUI style's text colour and background for one state; held only.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; }
		public Texture2D background { get; set; }
	}
}
