using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Meteors of each kind (0 plain, 1 leaving an item, 2 leaving an item that explodes near the
/// player), reused once they have landed and gone inactive.
/// </summary>
public class MeteorPool : MonoBehaviorSingleton<MeteorPool>
{
	public GameObject[] meteorPrefabs;

	private List<GameObject>[] meteors;

	protected override void Initialize()
	{
		meteors = new List<GameObject>[meteorPrefabs.Length];
		for (int i = 0; i < meteors.Length; i++)
		{
			meteors[i] = new List<GameObject>();
		}
	}

	/// <summary>
	/// An inactive meteor of that kind made active, or a new one; null for a kind with no prefab.
	/// </summary>
	public GameObject GetMeteor(int kind)
	{
		if (kind < 0 || kind >= meteorPrefabs.Length || meteorPrefabs[kind] == null)
		{
			return null;
		}

		GameObject meteor = meteors[kind].Find(m => m != null && !m.activeSelf);
		if (meteor == null)
		{
			meteor = (GameObject)Instantiate(meteorPrefabs[kind]);
			meteors[kind].Add(meteor);
		}
		meteor.SetActive(true);
		return meteor;
	}
}
