/*
 * Button that opens the versus pending-matches list after checking network, social-login
 * availability and login state, showing an error popup or the login popup when a check fails.
 * Awake deactivates it, so it stays hidden until something else activates its GameObject.
 */
using UnityEngine;

/// <summary>
/// Pending matches Versus button.
/// </summary>
public class VersusPendingMatchesButton : MonoBehaviour
{
	public GUI3DButton button;
	
	public void Awake()
	{
		button.ClickEvent += OnClick;
		button.gameObject.SetActive(false);
	}
	
	private void OnClick(GUI3DOnClickEvent evt)
	{
		// check internet
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
		// social login not available
		else if(!SocialUtils.CanLogIn())
		{
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "SocialAPINotAvailable", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
		else if (!SocialUtils.IsSocialLoggedIn())
		{
			// show the social login popup
			GUI3DPopupManager.Instance.ShowPopup("SocialLogin", OnSocialLogin);
		}
		else
		{
			ShowMatchesList();
		}
	}
	
	private void OnAuth(bool res)
	{
		// The popup is closed with No here, and the list opens only if authentication succeeded
		// and a session now exists.
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
		
		if (res && SocialUtils.IsSocialLoggedIn())
		{
			ShowMatchesList();
		}
	}
	
	private void OnSocialLogin(GUI3DPopupManager.PopupResult res)
	{
		// closed/yes clicked
		if (res == GUI3DPopupManager.PopupResult.Yes && SocialUtils.IsSocialLoggedIn())
		{
			ShowMatchesList();
		}
	}
	
	private void ShowMatchesList()
	{
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusPendingMatchesList", false);
	}
}
