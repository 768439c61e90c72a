// Stand-in for Unity's ScriptableObject: the base of data assets that live outside the scene.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
