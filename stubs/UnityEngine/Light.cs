// Stand-in for Unity's Light (and LightShadows): holds its settings; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightShadows shadows;
		public Color color = Color.white;
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}
}
