// Stand-in for Unity's LensFlare: holds its colour; nothing is drawn.
namespace UnityEngine
{
	public class LensFlare : Behaviour
	{
		public Color color = Color.white;
	}
}
