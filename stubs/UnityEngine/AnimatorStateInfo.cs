// Stand-in for Unity's AnimatorStateInfo: the stand-in's Animator has no states, so no tag matches.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public bool IsTag(string tag) { return false; }
	}
}
