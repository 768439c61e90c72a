/*
 * Follows the transition manager's state changes. It turns the pad controller on this object off
 * in the Hud, IntroHud, TutorialHud and Resurrect states and back on in every other state.
 */
using UnityEngine;

public class PadControllerEnabler : MonoBehaviour 
{
	// Member references
	private GUI3DPadController padController = null;

	// ----------------------------------
	
	void Awake()
	{
		MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnChangeState;
		padController = GetComponent<GUI3DPadController>();
	}
	
	// ----------------------------------
	
	private void OnChangeState(string state)
	{
		if (state == "Hud" || state == "IntroHud" || state == "TutorialHud" || state == "Resurrect")
		{
			if (padController != null)
				padController.enabled = false;
		}
		else
		{
			if (padController != null)
				padController.enabled = true;
		}
	}
}
