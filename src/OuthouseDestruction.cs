using UnityEngine;

/// <summary>
/// The introduction's outhouse: when the reaper strikes, the standing model gives way to the
/// broken one.
/// </summary>
public class OuthouseDestruction : MonoBehaviour
{
	public GameObject intactModel;
	public GameObject destroyedModel;

	public void DestructByGrimmy()
	{
		if (intactModel)
		{
			intactModel.SetActive(false);
		}
		if (destroyedModel)
		{
			destroyedModel.SetActive(true);
		}
	}
}
