/*
 * Turns its GameObject off at start when the quality setting is low.
 */
using UnityEngine;

public class HighQualityEffect : MonoBehaviour
{

	// Use this for initialization
	private void Start ()
	{
		if (QualityManager.GetQuality () == Quality.LOW)
		{
			gameObject.SetActive (false);
		}
	}
}
