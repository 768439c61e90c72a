// Stand-in for Unity's LayerMask: layer names to numbers. Unity's built-in layers, plus the two project layers the code names by name.
namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's own layer numbers for FarClip and GUISpecial are not in the code; 8 and 9 are free
		// slots (the code uses 11, 12, 13 and 15 by number).
		private static readonly string[] names =
		{
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"FarClip", "GUISpecial", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", ""
		};

		// -1 for a name no layer has.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(names, layerName);
		}
	}
}
