// Stand-in for Unity's RaycastHit: what a cast reports (the stand-in's casts never hit).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}
}
