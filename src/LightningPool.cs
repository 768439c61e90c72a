using UnityEngine;

/// <summary>
/// The lightning bolts a storm strikes with, kept as children of this object; Reset puts out every
/// bolt still showing.
/// </summary>
public class LightningPool : MonoBehaviorSingleton<LightningPool>
{
	public void Reset()
	{
		foreach (Transform bolt in transform)
		{
			bolt.gameObject.SetActive(false);
		}
	}
}
