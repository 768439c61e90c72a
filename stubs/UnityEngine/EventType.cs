// Stands in for UnityEngine.EventType: the kind of a GUI event.
namespace UnityEngine
{
	public enum EventType
	{
		Repaint = 7
	}
}
