// Stand-in for Unity's TextMesh: 3D text; holds its text.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
	}
}
