/*
 * On each transition state change, sets scene brightness. It uses full brightness during tutorials
 * and in the Hud, TutorialHud, IntroHud and NoHud states, and 0.2 otherwise, always with 0.1 as
 * the second argument.
 */
using UnityEngine;

public class ScreenDarkenManager : MonoBehaviour
{
	// Member references
	private GUI3DTransitionManager transMgr = null;
	
	// ----------------------------------
	
	void OnEnable()
	{
		if (transMgr == null)
			transMgr = GetComponent<GUI3DTransitionManager>();
		
		if (transMgr != null)
			transMgr.OnChangeState += OnChangeState;
	}
	
	// ----------------------------------
	
	private void OnChangeState(string state)
	{
		bool weatherActive = (MonoBehaviorSingleton<WeatherManager>.Instance.ActiveWeather != null);
		
		if (MonoBehaviorSingleton<TrackManager>.Instance != null 
			&& MonoBehaviorSingleton<TrackManager>.Instance.TutorialActive)
		{
			MonoBehaviorSingleton<LightingManager>.Instance.SetBrightness(1.0f, 0.1f, false);
		}
		else if ((state == "Hud") || (state == "TutorialHud") || (state == "IntroHud") || (state == "NoHud"))
		{
			// Outside the tutorial, the third argument is true only when no weather is active; the
			// tutorial always passes false.
			MonoBehaviorSingleton<LightingManager>.Instance.SetBrightness(1.0f, 0.1f, !weatherActive);
		}
		else
		{
			MonoBehaviorSingleton<LightingManager>.Instance.SetBrightness(0.2f, 0.1f, !weatherActive);
		}
	}
}
