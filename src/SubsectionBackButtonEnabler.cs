/*
 * While enabled, it listens for releases of a back button. When no popup is open, it cancels the
 * button's own actions and swaps the view by hiding From and showing To.
 */
using UnityEngine;

public class SubsectionBackButtonEnabler : MonoBehaviour
{
	public GUI3DButton SubsectionBackButton;
	public GUI3DObject From;
	public GUI3DObject To;
	
    private void OnEnable()
    {
		if (SubsectionBackButton!=null)
			SubsectionBackButton.ReleaseEvent += OnRelease;
	}

    private void OnDisable()
    {
		if (SubsectionBackButton!=null)
			SubsectionBackButton.ReleaseEvent -= OnRelease;
    }
	
	private void OnRelease(GUI3DOnReleaseEvent evt)
	{
		// With a popup open, the release is ignored and the button's actions are not cancelled.
		if (GUI3DPopupManager.Instance == null || GUI3DPopupManager.Instance.CurrentPopup == null)
		{
			SubsectionBackButton.CancelActions = true;
			
			ResetView();
		}
	}
	
	/// <summary>
	/// Both From and To must be linked, since neither is checked for null.
	/// </summary>
	public void ResetView()
	{
		From.SetVisible(false);
		To.SetVisible(true);
	}
}
