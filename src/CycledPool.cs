using UnityEngine;

/// <summary>
/// A fixed ring of instances of a prefab, made when the pool starts: GetNext hands out the next
/// one, reset and active, taking back the oldest when the ring comes round.
/// </summary>
public class CycledPool<T> : MonoBehaviorSingleton<CycledPool<T>> where T : MonoBehaviour, Poolable
{
	public T prefab;
	public int poolSize = 20;

	private T[] pool = new T[0];
	private int next;

	protected override void Initialize()
	{
		pool = new T[poolSize];
		for (int i = 0; i < poolSize; i++)
		{
			pool[i] = (T)Instantiate(prefab);
			pool[i].gameObject.SetActive(false);
		}
		next = 0;
	}

	public T GetNext()
	{
		if (pool.Length == 0)
		{
			return null;
		}
		T result = pool[next];
		next = (next + 1) % pool.Length;
		result.Reset();
		result.gameObject.SetActive(true);
		return result;
	}
}
