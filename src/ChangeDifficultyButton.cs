/*
 * Releasing the attached GUI3DButton opens the SelectDifficulty popup instead of running the
 * button's own actions.
 */
using UnityEngine;

public class ChangeDifficultyButton : MonoBehaviour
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
		// Set first, so the button's configured actions are skipped for this release.
		button.CancelActions = true;
		GUI3DPopupManager.Instance.ShowPopup("SelectDifficulty");
	}
}
