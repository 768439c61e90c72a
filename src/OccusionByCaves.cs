using UnityEngine;

/// <summary>
/// Lights (children) that shine only under a roof: on while the track below has a ceiling (a
/// cave), off in the open. Disabled, it leaves them as they are.
/// </summary>
public class OccusionByCaves : MonoBehaviour
{
	public void Update()
	{
		TrackPath path = MonoBehaviorSingleton<TrackManager>.Instance.CurrentPath;
		if (path == null)
		{
			return;
		}
		TrackChunkHitInfo below = path.GetChunkBelowInfoWithoutPlatforms(transform.position, Vector3.down, transform.forward, 1f);
		bool inCave = below.chunk != null && below.chunk.sidewallMeshGenerator.hasCeiling;
		Light[] lights = GetComponentsInChildren<Light>(true);
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].enabled = inCave;
		}
	}
}
