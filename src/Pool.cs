using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Instances of a prefab handed out (Create) and taken back (PoolGameObject.Recycle) to be used
/// again.
/// </summary>
public class Pool : MonoBehaviour
{
	public GameObject prefab;

	private Stack<PoolGameObject> free = new Stack<PoolGameObject>();

	public PoolGameObject Create()
	{
		PoolGameObject poolObject = free.Count > 0 ? free.Pop() : null;
		if (poolObject == null)
		{
			GameObject go = (GameObject)Instantiate(prefab);
			poolObject = go.GetComponent<PoolGameObject>();
			if (poolObject == null)
			{
				poolObject = go.AddComponent<PoolGameObject>();
			}
			poolObject.pool = this;
		}
		poolObject.gameObject.SetActive(true);
		return poolObject;
	}

	public void Recycle(PoolGameObject poolObject)
	{
		poolObject.gameObject.SetActive(false);
		free.Push(poolObject);
	}
}
