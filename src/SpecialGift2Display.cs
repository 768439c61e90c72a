/*
 * Shows the normal-mode special gift popup one second after each enable. WaitForSeconds measures
 * scaled time.
 */
using System.Collections;
using UnityEngine;

public class SpecialGift2Display : MonoBehaviour
{
	private void OnEnable()
	{
		StartCoroutine(ShowSpecialGiftPopup());
	}

	private IEnumerator ShowSpecialGiftPopup()
	{
		yield return new WaitForSeconds(1f);
		SpecialGiftManager.ShowPopup(null, GameMode.Normal);
	}
}
