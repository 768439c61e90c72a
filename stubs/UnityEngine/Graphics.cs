// Stand-in for Unity's Graphics: immediate mesh drawing, which does nothing here.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
	}
}
