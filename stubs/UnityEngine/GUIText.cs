// Stand-in for Unity's GUIText: a screen text element; holds its text.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = "";
	}
}
