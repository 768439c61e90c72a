// Stands in for UnityEngine.GUILayoutOption: a size hint for a layout control; there is no layout here, so it holds nothing.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}
}
