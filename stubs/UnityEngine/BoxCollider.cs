// Stand-in for Unity's BoxCollider: a box (center and size in the object's space). Its world volume is an axis-aligned
// box around the centre's world position, sized by the object's scale; it is not turned with the object.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x * size.x), Mathf.Abs(s.y * size.y), Mathf.Abs(s.z * size.z)));
			}
		}
	}
}
