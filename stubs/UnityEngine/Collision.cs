// Stand-in for Unity's Collision: what OnCollisionEnter receives; the host or a test fills it in.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;

		public Collision() { }
		public Collision(Collider collider) { this.collider = collider; }
	}
}
