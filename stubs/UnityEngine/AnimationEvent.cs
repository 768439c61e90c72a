// Stand-in for Unity's AnimationEvent: a call a clip makes at a time, by name, on the behaviours of the animated object,
// with the parameter the called method takes (int, float, string or object).
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public int intParameter;
		public float floatParameter;
		public string stringParameter = "";
		public Object objectReferenceParameter;
	}
}
