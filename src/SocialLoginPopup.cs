/*
 * Loads the LoginSocial text table and listens for its popup's close event while enabled. A Yes
 * answer with network access starts platform sign-in. On success the local user is read as a
 * GPSUser, and a new FF_GameData is loaded and synced behind a Processing popup. When the sync
 * reports back, shop items are refreshed and the main menu level is loaded, whatever the sync
 * result. A failed sign-in or no network shows a localized error popup.
 */
using UnityEngine;

public class SocialLoginPopup : MonoBehaviour
{
	private GUI3DPopup popup;

	private void Awake()
	{
		GUI3DLocalization.Instance.Load("LoginSocial");
	}

	private void OnEnable()
	{
		if (this.popup == null)
		{
			this.popup = base.GetComponent<GUI3DPopup>();
		}
		this.popup.CloseEvent += this.OnClose;
	}

	private void OnDisable()
	{
		if (this.popup == null)
		{
			this.popup = base.GetComponent<GUI3DPopup>();
		}
		this.popup.CloseEvent -= this.OnClose;
	}

	/// <summary>
	/// Results other than Yes close the popup with no further action.
	/// </summary>
	private void OnClose(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				Social.localUser.Authenticate(this.OnAuth);
			}
			else
			{
				GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "NoInternet", "!BAD_TEXT!"));
			}
		}
	}

	private void OnAuth(bool res)
	{
		if (res)
		{
			this.OnLoginSuccess();
		}
		else
		{
			this.OnLoginFailed(string.Empty);
		}
	}

	private void OnLoginSuccess()
	{
		Debug.Log("Login Success...");
		// The cast requires the active social platform's local user to be a GPSUser.
		this.OnRequestSuccess(((GPSUser)Social.localUser).UserData);
	}

	private void OnLoginFailed(string error)
	{
		Debug.Log("Login Failed: " + error);
		GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("LoginSocial", "CouldntLoginGooglePlus", "!BAD_TEXT!"));
	}

	private void OnRequestSuccess(SocialUserData userData)
	{
		GUI3DPopupManager.Instance.ShowPopup("Processing");
		// The account's game data is replaced with a new instance before loading, so the sync runs
		// on freshly loaded data.
		PlayerAccount.GameData = new FF_GameData();
		PlayerAccount.GameData.Load();
		PlayerAccount.GameData.Sync(this.OnSync);
	}

	/// <summary>
	/// The sync result is ignored, so a failed sync still refreshes the shop and returns to the
	/// main menu.
	/// </summary>
	private void OnSync(bool res)
	{
		MonoBehaviorSingletonCreate<Shop>.Instance.RefreshItems();
		Loader.LoadLevel(Loader.GetMainMenuLevelName());
	}

	private void OnRequestFailed(string error)
	{
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
		GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("LoginSocial", "CouldntRequestUserInfo", "!BAD_TEXT!"));
	}
}
