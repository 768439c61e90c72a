/*
 * Skips the tutorial when its button is released. A white 0.3 s camera fade-out runs, then the
 * tutorial is skipped and the view fades back in, and the fading flag blocks repeat presses until
 * the fade-out completes.
 */
using UnityEngine;

public class SkipTutorialButton : MonoBehaviour
{
	private GUI3DInteractiveObject button;
	
	private bool fading;
	
	private void OnEnable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
		button.ReleaseEvent += OnRelease;
		
		fading = false;
	}
	
	private void OnDisable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
		button.ReleaseEvent -= OnRelease;
	}
	
	private void OnRelease(GUI3DOnReleaseEvent evt)
	{
		// A release is ignored while MogaInput reports a connection with button B down.
		if (MonoBehaviorSingleton<MogaInput>.Instance.IsConnected () && MonoBehaviorSingleton< MogaInput>.Instance.GetButtonB())
			return;
		
		if (!fading)
		{
			CameraFade.Instance.alphaColor = Color.white;
			CameraFade.Instance.FadeOut(0.3f, OnFadeOut);
			
			fading = true;
		}
	}
	
	private void OnFadeOut()
	{
		fading = false;
		
		TutorialTrackGenerator.Instance.SkipTutorial();
		
		CameraFade.Instance.FadeIn(0.3f);
	}
}
