// Stand-in for Unity's Collision: what OnCollisionEnter receives, from the contacts of Physics.Step.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;

		public Collision() { }
		public Collision(Collider collider) { this.collider = collider; }
	}
}
