/*
 * Handles a popup's close result. On Yes with internet it turns on cloud use, authenticates if
 * needed and then syncs game data, logging the sync result; without internet it shows a localized
 * error popup.
 */
using UnityEngine;

public class EnableCloudPopup : MonoBehaviour {

	private GUI3DPopup popup;

	//----------------------------------------------
	// Unity event functions
	//----------------------------------------------
	private void OnEnable()
	{
		// Both handlers fetch the popup lazily so that whichever runs first can use it, which
		// keeps OnClose attached only while the component is enabled.
		if (popup == null) {
			popup = GetComponent<GUI3DPopup> ();
		}

		popup.CloseEvent += OnClose;
	}

	private void OnDisable()
	{
		if (popup == null) {
			popup = GetComponent<GUI3DPopup> ();
		}

		popup.CloseEvent -= OnClose;
	}

	//----------------------------------------------
	// Callbacks
	//----------------------------------------------
	private void OnClose(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes) 
		{
			if(Application.internetReachability != UnityEngine.NetworkReachability.NotReachable) 
			{
				ConfigParams.Instance.useCloud = true;

				if(!Social.localUser.authenticated)
				{
					Social.localUser.Authenticate(OnAuth);
				}
			} 
			else
			{
				GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "NoInternet", "!BAD_TEXT!"));
			}
		}
	}

	private void OnAuth(bool authenticated) 
	{
		if(authenticated)
		{
			PlayerAccount.GameData.Sync(OnSync);
		}
	}

	private void OnSync(bool res) 
	{
		Debug.Log("Sync res: " + res);
	}
}
