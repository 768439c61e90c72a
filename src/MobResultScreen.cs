/*
 * Result screen after a mob challenge. It shows the won or lost text, then on a press first
 * finishes any running counters. A later press either shows a qualification popup or goes to try
 * again. waitingPopup blocks input while a popup is open, and ignoreGoNext blocks it after the
 * play-again popup closes until the screen is enabled again.
 */
using UnityEngine;

public class MobResultScreen : MonoBehaviour
{
	public GUI3DText mobWonText;
	public GUI3DText mobLostText;
	
	private ValueCounterGUI[] valueCounters;
	
	private bool waitingPopup = false;
	private bool ignoreGoNext = false;
	
	void OnEnable()
	{
		if (valueCounters == null)
			valueCounters = GetComponentsInChildren<ValueCounterGUI>();

		if (MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobWon)
		{
			mobWonText.SetVisible(true);
			mobLostText.SetVisible(false);
		}
		else
		{
			mobWonText.SetVisible(false);
			mobLostText.SetVisible(true);	
		}
		
		ignoreGoNext = false;
	}
	
	void Update()
	{
		if (valueCounters == null)
			return;
		
		if (waitingPopup)
			return;

		if (ignoreGoNext)
			return;
		
		if ((Input.GetButtonDown("Fire1") || (GUI3DPadController.CheckPadFire()) || Input.GetKeyDown(KeyCode.Escape)))
		{
			// done stays true only when every counter has already stopped, so one press skips the
			// animation and the next press moves on.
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
				if (MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMobWon)
				{
					waitingPopup = true;
					
					// Below the qualification objective the player is offered another run; at or
					// above it, the mob is completed.
					if (MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.QualifCurrent < 
						MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob.QualifObjective)
					{
						GUI3DPopupManager.Instance.ShowPopup("MobQualifiedPlayAgain", OnMobQualifiedPlayAgainClose);
					}
					else
					{
						GUI3DPopupManager.Instance.ShowPopup("MobQualifiedCompleted", OnMobQualifiedClose);						
					}
				}
				else
				{
					MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoTryAgain");
				}
			}
		}
	}

	void OnMobQualifiedPlayAgainClose(GUI3DPopupManager.PopupResult popupResult)
	{
		if (waitingPopup)
		{
			waitingPopup = false;
			ignoreGoNext = true;
			
			if (popupResult == GUI3DPopupManager.PopupResult.Yes)	
			{
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHud");
				CameraFade.Instance.alphaColor = Color.white;
				// The game is unpaused and reset only after the white fade-out finishes, so the
				// reset happens behind the fade before fading back in.
				CameraFade.Instance.FadeOut(0.3f, OnFadeOutComplete);
			}
			else
			{
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadMainMenu");
			}
		}
	}
	
	void OnFadeOutComplete()
	{
		MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
		MonoBehaviorSingleton<GameLogic>.Instance.Reset();
		CameraFade.Instance.FadeIn(0.3f);
	}
	
	void OnMobQualifiedClose(GUI3DPopupManager.PopupResult popupResult)
	{
		waitingPopup = false;
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadMainMenu");
	}
}
