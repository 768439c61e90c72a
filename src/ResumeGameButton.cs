/*
 * Resumes play through PauseManager's countdown whenever the attached GUI3DInteractiveObject is
 * released, without checking the current menu state.
 */
using UnityEngine;

public class ResumeGameButton : MonoBehaviour
{
	GUI3DInteractiveObject button;
	
	void OnEnable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
	
		button.ReleaseEvent += OnRelease; 
	}
	
	void OnDisable()
	{
		if (button == null)
		{
			button = GetComponent<GUI3DInteractiveObject>();
		}
	
		button.ReleaseEvent -= OnRelease; 
	}
	
	void OnRelease(GUI3DOnReleaseEvent evt)
	{	
		PauseManager.Instance.ResumeWithCountDown();
	}
}
