// Stands in for UnityEngine.TextAnchor: where text sits in its rectangle.
namespace UnityEngine
{
	public enum TextAnchor
	{
		MiddleCenter = 4
	}
}
