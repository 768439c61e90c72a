// Stand-in for Unity's Collider: trigger flag, enabled and world bounds, the volume whose overlaps Physics.Step reports.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world box: the renderer's bounds when the object has one, else a point at the object's position.
		public virtual Bounds bounds
		{
			get
			{
				Renderer r = GetComponent<Renderer>();
				return r != null ? r.bounds : new Bounds(transform.position, Vector3.zero);
			}
		}
	}
}
