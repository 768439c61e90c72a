using UnityEngine;

/// <summary>
/// An object a Pool handed out; Recycle gives it back (or just hides it, if no pool made it).
/// </summary>
public class PoolGameObject : MonoBehaviour
{
	public Pool pool;

	public void Recycle()
	{
		if (pool != null)
		{
			pool.Recycle(this);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
