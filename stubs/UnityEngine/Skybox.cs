// Stand-in for Unity's Skybox component: holds the sky material of its camera.
namespace UnityEngine
{
	public class Skybox : Behaviour
	{
		public Material material;
	}
}
