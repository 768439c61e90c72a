// Stand-in for Unity's MeshRenderer: a Renderer for the mesh in the object's MeshFilter.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
