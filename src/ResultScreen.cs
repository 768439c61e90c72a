/*
 * Run result screen. A press finishes any running child counters, and once all of them have
 * stopped, a further press goes to mission complete or to the next screen.
 */
using UnityEngine;

public class ResultScreen : MonoBehaviour
{
	public bool ForceMissionComplete = false;
	
	private ValueCounterGUI[] valueCounters;
	
	void OnEnable()
	{
		if (valueCounters == null)
			valueCounters = GetComponentsInChildren<ValueCounterGUI>();
	}
			
	void Update()
	{
		if (valueCounters == null)
			return;
		
		// Presses are ignored while a GUI transition is running.
		if (MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.ExecutingTransition)
			return;
		
		if ((Input.GetButtonDown("Fire1") || (GUI3DPadController.CheckPadFire())))
		{
			bool done = true;
			foreach (ValueCounterGUI vc in valueCounters)
			{
				if (vc.enabled)
				{
					vc.SetFinalValue();
					done = false;
				}
			}
			
			if (done)
			{
				if (ForceMissionComplete)
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMissionComplete");
				}
				else if ((MonoBehaviorSingleton<MissionsManager>.Instance.GetActiveMissionsCompleted() != null) && (MonoBehaviorSingleton<MissionsManager>.Instance.GetActiveMissionsCompleted().Count > 0))
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMissionComplete");
				}
				else
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext");
				}
			}
		}
	}
}
