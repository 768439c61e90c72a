/*
 * Resumes play with a countdown on release, but only while InGameMenu, MobInGameMenu or
 * VersusInGameMenu is the current state, or while any ShieldBtn, SafetySpringBtn or SnowBallBtn
 * isPause flag is set. Otherwise the release does nothing.
 */
using UnityEngine;

public class ResumeGameBackButton : MonoBehaviour
{
	
	private GUI3DButton button;
		
	void OnEnable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DButton>();
		}
	
		button.ReleaseEvent += OnRelease; 
	}

	void OnDisable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DButton>();
		}
	
		button.ReleaseEvent -= OnRelease; 
	}

	private void OnRelease(GUI3DOnReleaseEvent evt)
	{
        if (GUI3DManager.Instance.TransitionManager.CurrentState == "InGameMenu" ||
			GUI3DManager.Instance.TransitionManager.CurrentState == "MobInGameMenu" || 
			GUI3DManager.Instance.TransitionManager.CurrentState == "VersusInGameMenu" ||
			ShieldBtn.isPause || SafetySpringBtn.isPause || SnowBallBtn.isPause)
		{
			PauseManager.Instance.ResumeWithCountDown();
		}
	}
}
