// Stand-in for Unity's MeshCollider: holds the mesh it would collide with.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		public override Bounds bounds
		{
			get { return sharedMesh != null ? Renderer.WorldBounds(transform, sharedMesh) : base.bounds; }
		}
	}
}
