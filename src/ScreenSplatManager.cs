using UnityEngine;

/// <summary>
/// The splats on the screen, kept as a pool of ScreenSplat children: a splat hands itself back
/// when its fade is over, and Reset takes back every one still showing.
/// </summary>
public class ScreenSplatManager : MonoBehaviorSingleton<ScreenSplatManager>
{
	public void ReturnSplat(ScreenSplat splat)
	{
		splat.gameObject.SetActive(false);
	}

	public void Reset()
	{
		ScreenSplat[] splats = GetComponentsInChildren<ScreenSplat>(true);
		for (int i = 0; i < splats.Length; i++)
		{
			ReturnSplat(splats[i]);
		}
	}
}
