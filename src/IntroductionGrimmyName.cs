/*
 * Starts the pop-front transition on this object if one is attached; otherwise it does nothing.
 */
using UnityEngine;

public class IntroductionGrimmyName : MonoBehaviorSingleton<IntroductionGrimmyName>
{
	public void Show()
	{
		if(gameObject.GetComponent<GUI3DPopFrontTransition>())
			gameObject.GetComponent<GUI3DPopFrontTransition>().StartTransition();
	}
}
