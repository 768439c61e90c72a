/*
 * On each enable, yields every frame until more than one second of wall-clock time has passed,
 * then shows the special gift popup for normal mode. Because it uses DateTime.Now, Time.timeScale
 * does not affect the delay.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpecialGift2Button : MonoBehaviour
{
	private void OnEnable()
	{
		StartCoroutine(ShowSpecialGiftPopup());
	}

	private IEnumerator ShowSpecialGiftPopup()
	{
		float second = 1f;
		DateTime init_dt = DateTime.Now;
		while (true)
		{
			TimeSpan time = DateTime.Now - init_dt;
			if (time.TotalSeconds <= second)
			{
				yield return null;
				continue;
			}
			break;
		}
		SpecialGiftManager.ShowPopup(null, GameMode.Normal);
	}
}
