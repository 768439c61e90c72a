// Stand-in for Unity's RenderSettings: the scene's fog switch and colour.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor = Color.gray;
	}
}
