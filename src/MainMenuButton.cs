/*
 * Returns to the main menu when the attached GUI3DButton is released, and can ask for confirmation
 * through the ExitGame popup first. The return runs the button's own ExcuteTransition through
 * GUI3DManager.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour
{
	private GUI3DButton button;

	/// <summary>
	/// The confirm load.
	/// </summary>
	public bool confirmLoad = true;
	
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
	
	public void OnRelease(GUI3DOnReleaseEvent evt)
	{
		button.CancelActions = true;
		
		// With confirmLoad true, which is the default, only a Yes in the popup leads on to
		// GoMainMenu.
		if (confirmLoad)
		{
			GUI3DPopupManager.Instance.ShowPopup("ExitGame", OnRestartGamePopupClosed);	
		}
		else
		{
			GoMainMenu();
		}
	}
	
	private void OnRestartGamePopupClosed(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes)
		{
			GoMainMenu();
		}
	}

	private void GoMainMenu()
	{
		GUI3DManager.Instance.ExecuteTransition(button.ExcuteTransition, false);
	}
}
