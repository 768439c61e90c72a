using UnityEngine;

/// <summary>
/// The things flying over the track for show, spawned as children of this object; Reset clears
/// the sky for a new run.
/// </summary>
public class AirThingsSpawnerManager : MonoBehaviorSingleton<AirThingsSpawnerManager>
{
	public void Reset()
	{
		foreach (Transform thing in transform)
		{
			Destroy(thing.gameObject);
		}
	}
}
